/*
 * Raises OnChangeTile with a tile's type and transform when it is pressed, and plays the texture
 * sound. Listeners are on each tile only while the panel is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using DRARITEC.Crafties.Audio;

namespace DRARITEC.Crafties.CharEditor
{
    public class PanelTiles : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> _tilesGoList;

        public event Action<TileType, Transform> OnChangeTile;

        public void OnEnable()
        {
            foreach (var tile in _tilesGoList)
            {
                UIEventListener.Get(tile).onPress += OnTilePressed;
            }
        }

        public void OnDisable()
        {
            foreach (var tile in _tilesGoList)
            {
                UIEventListener.Get(tile).onPress -= OnTilePressed;
            }
        }

        private void OnTilePressed(GameObject go, bool state)
        {
            // Only press-down counts; the release is ignored. Each tile needs a
            // PanelTileContainer, and the sound plays even with no listeners.
            if (state)
            {
                if (this.OnChangeTile != null)
                    this.OnChangeTile(go.GetComponent<PanelTileContainer>()._tileType, go.transform);
                Sound.TextureApply.Play();
            }
        }
    }
}
