/*
 * Interact runs once per frame with the touches on the draw area. For each touch it converts both
 * ends into the overlay's local space and lays evenly spaced strokes between them as children of
 * the overlay. Activate and Deactivate do nothing, and SetColor only affects strokes laid after it
 * is called.
 */
using DRARITEC.Crafties.Audio;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor
{
    /// <summary>
    /// Lays strokes of its prefab under the overlay root along each finger's move from From to To,
    /// one every StrokeSpacing units of the overlay's local space, in the chosen colour; the eraser
    /// keeps its prefab's colour. A finger that has just touched plays the tool's drawing sound.
    /// </summary>
    class Brush : ITextureEditorTool
    {
        /// <summary>
        /// The spacing is measured in the overlay's local units, so stroke density stays the same
        /// when the overlay is scaled.
        /// </summary>
        private const float StrokeSpacing = 4f;

        private readonly GameObject _strokePrefab;
        private readonly GameObject _overlayRoot;
        private Color _color;

        public ToolType ToolType { get; private set; }

        public Brush(GameObject strokePrefab, GameObject overlayRoot, ToolType toolType)
        {
            _strokePrefab = strokePrefab;
            _overlayRoot = overlayRoot;
            ToolType = toolType;
        }

        /// <summary>
        /// Every tool type other than the three named here plays the eraser sound, the eraser
        /// included.
        /// </summary>
        private Sound DrawSound
        {
            get
            {
                switch (ToolType)
                {
                    case ToolType.Pen:
                        return Sound.PencilDraw;
                    case ToolType.ThinBrush:
                        return Sound.BrushTallDraw;
                    case ToolType.ThickBrush:
                        return Sound.BrushWideDraw;
                    default:
                        return Sound.EraserDraw;
                }
            }
        }

        public void Activate(Transform transform, int tileNumber)
        {
        }

        public void Deactivate()
        {
        }

        public void SetColor(Color color)
        {
            _color = color;
        }

        public void Interact(Touch3D[] touches)
        {
            // Null means there are no touches this frame.
            if (touches == null)
            {
                return;
            }
            foreach (var touch in touches)
            {
                if (touch.Touch.TouchFirstFrame)
                {
                    DrawSound.Play();
                }
                var from = _overlayRoot.transform.InverseTransformPoint(touch.From);
                var to = _overlayRoot.transform.InverseTransformPoint(touch.To);
                // At least one stroke is laid even when From equals To, so a still finger still
                // marks. A move of 10 units gives ceil(2.5) = 3 strokes, at fractions 1/3, 2/3 and
                // 1.
                var count = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(from, to) / StrokeSpacing));
                // Starting at 1 skips From, which the last frame's final stroke, laid at its To,
                // already covers.
                for (var i = 1; i <= count; i++)
                {
                    LayStroke(Vector3.Lerp(from, to, (float)i / count));
                }
            }
        }

        private void LayStroke(Vector3 localPosition)
        {
            var stroke = NGUITools.AddChild(_overlayRoot, _strokePrefab);
            stroke.transform.localPosition = localPosition;
            // Tinting goes through the stroke's UIWidget, so every prefab other than the eraser's
            // needs one.
            if (ToolType != ToolType.Eraser)
            {
                stroke.GetComponent<UIWidget>().color = _color;
            }
        }
    }
}
