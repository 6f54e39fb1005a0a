/*
 * Wrappers over Unity's Debug logging marked Conditional on UNITY_EDITOR, so in builds without
 * that symbol the compiler removes each call, including evaluation of its arguments.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class EditorDebug
{
  [Conditional("UNITY_EDITOR")]
  public static void Log(object msg, UnityEngine.Object context = null)
  {
    Debug.Log(msg, context);
  }

  [Conditional("UNITY_EDITOR")]
  public static void LogError(object msg, UnityEngine.Object context = null)
  {
    Debug.LogError(msg, context);
  }

  [Conditional("UNITY_EDITOR")]
  public static void LogWarning(object msg, UnityEngine.Object context = null)
  {
    Debug.LogWarning(msg, context);
  }
}
