using System;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor
{
    /// <summary>
    /// Drags a placed tile, photo or picture over the draw area: it moves by the first finger's move
    /// on the plane. After Dispose, or once the object is destroyed, it is left alone.
    /// </summary>
    public class TileDragAssistant : IDisposable
    {
        private GameObject _tile;

        public TileDragAssistant(GameObject tile)
        {
            _tile = tile;
        }

        public void Interact(Touch3D[] touches)
        {
            if (_tile == null || touches == null)
            {
                return;
            }
            _tile.transform.position += touches[0].To - touches[0].From;
        }

        public void Dispose()
        {
            _tile = null;
        }
    }
}
