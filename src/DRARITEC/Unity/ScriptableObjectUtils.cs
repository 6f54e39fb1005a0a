using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace DRARITEC.Unity
{
  public static class ScriptableObjectUtils
  {
    public static T LoadFromAsset<T>(string assetPath) where T : ScriptableObject
    {
      T result = null;

#if UNITY_EDITOR

      result = (T)AssetDatabase.LoadAssetAtPath<T>(assetPath);

#endif

      return result;
    }

    public static T LoadFromResource<T>(string resourcePath) where T : ScriptableObject
    {
      T result = Resources.Load<T>(resourcePath);
      result.hideFlags = HideFlags.HideAndDontSave;

      return result;
    }
  }
}
