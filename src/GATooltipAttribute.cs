/*
 * Property attribute holding tooltip text that is fixed at construction.
 */
using UnityEngine;

public class GATooltipAttribute : PropertyAttribute
{
  public readonly string text;
  public GATooltipAttribute(string text)
  {
    this.text = text;
  }
}
