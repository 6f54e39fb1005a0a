/*
 * A tool that places one copy of a tile prefab at a given transform. The copy grows to 1.3 and
 * rotates to zero, while a drag assistant handles touches. Deactivate drops the assistant and
 * destroys the copy if it never left its spawn position.
 */
using UnityEngine;
using DG.Tweening;

namespace DRARITEC.Crafties.CharEditor
{
  class Tile : ITextureEditorTool
  {
    private readonly GameObject  _prefab;
    private readonly GameObject _attachRoot;
    /// <summary>
    /// Only the latest copy is tracked; earlier copies stay under the attach root.
    /// </summary>
    private GameObject _instance;

    public ToolType ToolType { get; private set; }

    private TileDragAssistant _assistant;

    /// <summary>
    /// Spawn position, compared with the instance's position by IsStartPosition.
    /// </summary>
    private Vector3 _startPos;

    public Tile(GameObject prefab, GameObject attachRoot, ToolType toolType)
    {
      _prefab = prefab;
      _attachRoot = attachRoot;

      ToolType = toolType;
    }

    public void Activate(Transform transform, int tileNumber = -1)
    {
      Debug.Log("Prefab: " + (_prefab == null ? "null" : "not null"));
      Debug.Log("_attachRoot: " + (_attachRoot == null ? "null" : "not null"));

      // The transform must not be null, since its position and rotation are copied onto the copy.
      var sprite = GameObject.Instantiate(_prefab) as GameObject;
      sprite.transform.parent = _attachRoot.transform;
      sprite.transform.position = transform.position;
      sprite.transform.rotation = transform.rotation;
      sprite.transform.localScale = Vector3.one;
      sprite.transform.DOScale(1.3f, 0.6f);
      // Depth 10 keeps the copy on top during the tweens; it drops to 1 once the rotation
      // completes.
      sprite.GetComponent<UITexture>().depth = 10;

      _assistant = new TileDragAssistant(sprite);
      sprite.transform.DORotate(Vector3.zero, 0.7f).OnComplete(() =>
      {
        sprite.GetComponent<UITexture>().depth = 1;
      });

      _instance = sprite;
      _startPos = transform.position;
    }

    public void Deactivate()
    {
      if (_assistant != null)
      {
        _assistant.Dispose();
        _assistant = null;
      }

      if (IsStartPosition())
      {
        Object.Destroy(_instance);
      }
    }

    /// <summary>
    /// Tiles have no colour, so this does nothing.
    /// </summary>
    public void SetColor(Color color)
    {
 
    }

    /// <summary>
    /// Touches are ignored once Deactivate has dropped the assistant.
    /// </summary>
    public void Interact(Touch3D[] touches)
    {
      if (_assistant == null)
      {
        return;
      }
      _assistant.Interact(touches);
    }

    /// <summary>
    /// Returns the prefab, not the placed instance.
    /// </summary>
    public GameObject GetTileGO()
    {
      return _prefab;
    }

    /// <summary>
    /// False when there is no instance, so Deactivate then destroys nothing.
    /// </summary>
    public bool IsStartPosition()
    {
      if (_instance != null)
      {
        return _startPos == _instance.transform.position;
      }
      else
      {
        return false;
      }
    }
  }
}
