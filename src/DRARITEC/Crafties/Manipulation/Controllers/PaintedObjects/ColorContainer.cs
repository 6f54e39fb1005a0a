/*
 * Holds a color shown on a renderer's material and saves it: Start pushes the stored color,
 * ChangeColor blends a new color into it and ApplyColor replaces it.
 */
using DRARITEC.Crafties.CharEditor.ColorBlender;
using DRARITEC.Crafties.State;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers.PaintedObjects
{
    public class ColorContainer : UnityDI.SceneObjectBinding.SceneObject, IStateSerializable
    {
        [SerializeField] private GameObject _mat;

        private Renderer _renderer;

        private Color _currentColor;
        public Color Color { get { return _currentColor;} set { _currentColor = value; } }

        public void Start()
        {
            _renderer = _mat.GetComponent<Renderer>();
            // Reading Renderer.material gives this renderer its own material instance, so other
            // objects sharing the material are not recolored.
            _renderer.material.color = _currentColor;
        }

        public void ChangeColor(Color color)
        {
            _currentColor = ColorBlender.Blend(_currentColor, color);
            _renderer.material.color = _currentColor;
        }

        public void ApplyColor(Color color)
        {
            _currentColor = color;
            _renderer.material.color = _currentColor;
        }

        public UniqueId UniqueId { get; set; }

        public ObjectState State
        {
            get { return new ObjectState {{"Color", new SerializedColorRGB(_currentColor)}}; }
            // Only the field changes; the material shows it at Start or on the next color call.
            set { _currentColor = ((SerializedColorRGB) value["Color"]).ToColor(); }
        }
    }
}
