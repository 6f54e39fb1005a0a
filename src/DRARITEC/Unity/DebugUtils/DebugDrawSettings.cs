/*
 * Scene component whose Shader or Material, if present when DebugDraw is first used, replaces its
 * built-in GL materials.
 */
using UnityEngine;

namespace DRARITEC.Unity.DebugUtils
{
  internal class DebugDrawSettings : MonoBehaviour
  {
    public Shader Shader;
    public Material Material;
  }
}
