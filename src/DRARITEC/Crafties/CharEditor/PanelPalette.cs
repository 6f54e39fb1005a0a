/*
 * Owns the color swatches: it initializes each container, turns their clicks into the current
 * color, announced through OnChangeColor, and raises OnDragColor on each swatch press.
 * _currentContainer is the selected swatch; highlights are cleared with DisableAllColors before a
 * new one is marked. It passes the mix condition to both baths, and every frame removes the
 * dragged swatch copy from the drag-drop root when a touch lands outside the palette's sphere
 * collider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.UserInput;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor
{
    public class PanelPalette : SceneObject
    {
        [Dependency("UICamera")]
        public Camera Camera { private get; set; }

        [Dependency]
        public IInputController Input { private get; set; }

        public event Action<Color> OnChangeColor;

        public event Action OnDragColor;

        [SerializeField]
        private List<GameObject> _colorsGoList;
        [SerializeField]
        private GameObject _bathL;
        [SerializeField]
        private GameObject _bathR;
        [SerializeField]
        private GameObject _palette;
        [SerializeField]
        private GameObject _dragDropRoot;
        [SerializeField]
        [Space(10)]
        private ColorType  DefaultColorType;

        private List<PanelColorContainer> _colors;
        private PanelColorContainer _currentContainer;
        private SphereCollider _paletteCollider;

        private Plane _plane;

        public override void Awake()
        {
            base.Awake();
            // Each listed object is expected to carry a PanelColorContainer.
            _colors = _colorsGoList.Select(go => go.GetComponent<PanelColorContainer>()).ToList();
            foreach (var color in _colors)
            {
                color.Init();
                color.onChangeColorContainer += PaletteOnChangeColorContainer;
                UIEventListener.Get(color._colorGameObject).onPress += OnPress;
            }
            _paletteCollider = _palette.GetComponent<SphereCollider>();
            // Plane through the panel with normal Vector3.forward, used to turn screen touches
            // into world points at the palette's depth.
            _plane = new Plane(Vector3.forward, gameObject.transform.position);
        }

        private void OnPress(GameObject go, bool state)
        {
            if(state && OnDragColor != null)
                OnDragColor();
        }

        private void PaletteOnChangeColorContainer(ColorType type)
        {
            SetColor(type);
        }

        /// <summary>
        /// Order: clear highlights, mark the chosen type, then announce the color of the container
        /// just marked.
        /// </summary>
        private void SetColor(ColorType type)
        {
            this.DisableAllColors();
            this.SetInnerColor(type);
            if (OnChangeColor != null)
                OnChangeColor(_currentContainer._color);
        }

        /// <summary>
        /// Re-marks the current swatch without raising OnChangeColor; PanelTools calls it after a
        /// tool switch.
        /// </summary>
        public void SetCurrentColor()
        {
            SetInnerColor(_currentContainer._type);
        }

        public Color GetCurrentColor()
        {
            // With nothing chosen yet the first call selects Red, so callers get a color before
            // any swatch is pressed.
            if(_currentContainer == null)
            {
                SetDefaultColor();
            }
            return _currentContainer._color;
        }
        
        public void SetDefaultColor()
        {
            this.DisableAllColors();
            this.SetInnerColor(ColorType.Red);
        }

        private void SetInnerColor(ColorType type)
        {
            // Scans the whole list; the last container of the type wins, and with no match
            // _currentContainer keeps its old value.
            foreach (var color in _colors)
            {
                if (color._type != type)
                    continue;
                _currentContainer = color;
                _currentContainer.SetState(true);
            }
        }

        public void DisableAllColors()
        {
            foreach (var color in _colors)
            {
                color.SetState(false);
            }
        }

        //Нужна для возможности смешивания цветов
        public void ChangeColorMixCondition(bool state)
        {
            if(this._currentContainer != null)
            {
                // Mix1 and Mix2 swatches always send false, so a bath's own color can't be mixed
                // back into the baths; with no swatch chosen nothing is sent.
                if (this._currentContainer._type != ColorType.Mix1 && this._currentContainer._type != ColorType.Mix2)
                {
                    _bathL.GetComponent<PanelColorBath>().ColorMixCondition(state, this._currentContainer);
                    _bathR.GetComponent<PanelColorBath>().ColorMixCondition(state, this._currentContainer);
                }
                else
                {
                    _bathL.GetComponent<PanelColorBath>().ColorMixCondition(false, this._currentContainer);
                    _bathR.GetComponent<PanelColorBath>().ColorMixCondition(false, this._currentContainer);
                }
            } 
        }

        public void Update()
        {
            if (Input.Touches.Count() == 0)
            {
                return;
            }
            
            foreach(var touch in Input.Touches)
            {
                if (touch == null)
                    continue;

                // For each touch outside the palette collider, the first child of the drag-drop
                // root is destroyed.
                if (!_paletteCollider.bounds.Contains(this.ScreenToWorld(touch.Position)))
                {
                    if (_dragDropRoot.transform.childCount > 0)
                        Destroy(_dragDropRoot.transform.GetChild(0).gameObject);
                }
            }
        }

        public void ClearBaths()
        {
            _bathL.GetComponent<PanelColorBath>().CleanBath();
            _bathR.GetComponent<PanelColorBath>().CleanBath();
            // Raises OnDragColor after the default color is selected, so PanelTools re-enables the
            // current tool with it.
            this.SetColor(DefaultColorType);
           
            if( OnDragColor != null)
                OnDragColor();
        }

        private Vector3 ScreenToWorld(Vector2 pos)
        {
            // The world point where the camera ray through the touch meets the palette plane.
            var ray = Camera.ScreenPointToRay(pos);
            float distance;
            _plane.Raycast(ray, out distance);

            return ray.GetPoint(distance);
        }
    }
}
