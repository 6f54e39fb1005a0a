/*
 * Gives a renderer its own copy of its shared material, so changes to it don't reach other
 * renderers, and destroys that copy when the component goes away.
 */
using UnityEngine;

namespace DRARITEC.Unity
{
  internal class SharedMaterialDetacher : MonoBehaviour
  {
    [HideInInspector, SerializeField]
    private Material _materialCopy;

    public void Awake()
    {
      Renderer renderer = GetComponent<Renderer>();

      if (renderer == null)
      {
        return;
      }

      _materialCopy = new Material(renderer.sharedMaterial);
      renderer.material = _materialCopy;
    }

    public void OnDestroy()
    {
      if (_materialCopy != null)
      {
        DestroyImmediate(_materialCopy);
      }
    }
  }
}
