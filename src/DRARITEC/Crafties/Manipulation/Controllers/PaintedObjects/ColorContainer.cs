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

        private Color _curentColor;
        public Color Color { get { return _curentColor;} set { _curentColor = value; } }

        public void Start()
        {
            _renderer = _mat.GetComponent<Renderer>();
            _renderer.material.color = _curentColor;
        }

        public void ChangeColor(Color color)
        {
            _curentColor = ColorBlender.Blend(_curentColor, color);
            _renderer.material.color = _curentColor;
        }

        public void ApplyColor(Color color)
        {
            _curentColor = color;
            _renderer.material.color = _curentColor;
        }

        public UniqueId UniqueId { get; set; }

        public ObjectState State
        {
            get { return new ObjectState {{"Color", new SerializedColorRGB(_curentColor)}}; }
            set { _curentColor = ((SerializedColorRGB) value["Color"]).ToColor(); }
        }
    }
}
