/*
 * Shows one cell of a sprite-sheet texture chosen by a transform value. The texture is scaled to
 * one grid cell. Each frame, the animated node's local X position, or a value supplied by a
 * subclass, is scaled, rounded to a cell index and turned into a texture offset. The offset is
 * written only when it moves by more than half a cell.
 */
using UnityEngine;

namespace DRARITEC.Crafties.ArtTools
{
    public class UVAnimation : MonoBehaviour
    {
        [SerializeField]
        private int _gridWidth = 4;

        [SerializeField]
        private int _gridHeight = 4;

        [SerializeField]
        private float _posXScale = -100f;

        [SerializeField]
        private string _texture = "_MainTex";

        [SerializeField]
        protected Transform _animatedNode;
        
        [SerializeField]
        private int _indexOffset;

        private Vector2 _cellSize;
        private Material _material;
        private Vector2 _prevOffset;

        public void Start()
        {
            if (_animatedNode == null)
            {
                Debug.LogError("Animated node not set!", this);
                return;
            }

            // Cell size in UV units, for example 0.25 by 0.25 for the default 4x4 grid.
            _cellSize = new Vector2(1f / _gridWidth, 1f / _gridHeight);

            // Renderer.material gives this renderer its own copy, so other objects sharing the
            // material are unaffected.
            _material = GetComponent<Renderer>().material;
            _material.SetTextureScale(_texture, _cellSize);
            _prevOffset = _material.GetTextureOffset(_texture);
        }

        public void Update()
        {
            if (_animatedNode == null)
            {
                return;
            }

            var val = GetValue() * _posXScale;

            // Adding 0.5 before truncating rounds non-negative values to the nearest cell: x =
            // -0.03 times -100 gives 3, and 3.5 truncates to 3.
            var index = (int)(_indexOffset + val + 0.5f);

            Vector2 newOffset = GetCellOffset(index);

            if (newOffset.x - _prevOffset.x > _cellSize.x / 2 || newOffset.x - _prevOffset.x < -_cellSize.x / 2 ||
                newOffset.y - _prevOffset.y > _cellSize.y / 2 || newOffset.y - _prevOffset.y < -_cellSize.y / 2)
            {
                _material.SetTextureOffset(_texture, newOffset);
                _prevOffset = newOffset;
            }
        }

        protected virtual float GetValue()
        {
            return _animatedNode.transform.localPosition.x;
        }

        private Vector2 GetCellOffset(int cellIndex)
        {
            // Cells are numbered row by row from UV origin; in a 4x4 grid, index 6 is row 1,
            // column 2, offset (0.5, 0.25).
            int row = cellIndex / _gridWidth;
            int column = cellIndex - row * _gridWidth;

            return new Vector2(column * _cellSize.x, row * _cellSize.y);
        }
    }
}
