/*
 * Property attribute carrying an optional enum name, which stays null with the parameterless
 * constructor.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute
{
  public string enumName;

  public EnumFlagAttribute() { }
  public EnumFlagAttribute(string name)
  {
    enumName = name;
  }
}
