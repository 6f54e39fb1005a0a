using System.Linq;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor
{
    /// <summary>
    /// Holds one Tile per tile prefab. Activate stamps the chosen one at the given transform, after
    /// letting go of the tile stamped before.
    /// </summary>
    class TilesTool : ITextureEditorTool
    {
        private readonly Tile[] _tiles;
        private Tile _current;

        public TilesTool(GameObject[] tiles, GameObject overlayRoot)
        {
            _tiles = tiles.Select(tile => new Tile(tile, overlayRoot, ToolType.Tiles)).ToArray();
        }

        public ToolType ToolType
        {
            get { return ToolType.Tiles; }
        }

        public void Activate(Transform transform, int tileNumber)
        {
            Deactivate();
            _current = _tiles[tileNumber];
            _current.Activate(transform, tileNumber);
        }

        public void Deactivate()
        {
            if (_current != null)
            {
                _current.Deactivate();
                _current = null;
            }
        }

        public void SetColor(Color color)
        {
        }

        public void Interact(Touch3D[] touches)
        {
            if (_current != null)
            {
                _current.Interact(touches);
            }
        }
    }
}
