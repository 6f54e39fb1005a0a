/*
 * Tags a tile button with the TileType that PanelTiles reports.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace DRARITEC.Crafties.CharEditor
{
    public class PanelTileContainer : MonoBehaviour
    {
        public TileType _tileType;
        
        private void Start()
        {}
    }
}
