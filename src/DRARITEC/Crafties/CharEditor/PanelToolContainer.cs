/*
 * One tool button with an on/off state. Enable slides it by _selectToolOffset, tints its Active
 * sprite and sets the slider to 1; Disable greys it, clears the tint and slides it back. A click,
 * or dragging the slider past _sliderChangeValue, raises Activated only while the tool is off, and
 * PanelTools then enables it. Init caches positions and must run first.
 */
using System;
using UnityEngine;
using DRARITEC.Crafties.Audio;
using DRARITEC.Unity.Extensions;
using Object = UnityEngine.Object;

namespace DRARITEC.Crafties.CharEditor
{
    public class PanelToolContainer : MonoBehaviour
    {
        public event Action<ToolType> Activated;

        [SerializeField]
        private ToolType _type;
        [SerializeField]
        private Color _disableColor;
        [SerializeField]
        private float _selectToolOffset;
        [SerializeField]
        private float _timeSetActive;
        [SerializeField]
        private float _sliderChangeValue;

        [SerializeField]
        private UISlider _slider;
      
        private UISprite _activeSprite;
        private bool _state;
        private Vector3 _initialPos;
        private Vector3 _shiftPos;

        [SerializeField]
        private Sound _EnableSound;

        public ToolType Type { get { return _type; } }

        public bool State { get { return _state;} }

        public void Init()
        {
            
            var obj = gameObject.FindChild("Active");

            if( obj != null)
            {
                _activeSprite = obj.GetComponent<UISprite>();
            }

            _initialPos = this.transform.localPosition;
            // Example: initial x 10 and offset 30 give a shifted x of 40.
            _shiftPos = _initialPos.SetX(_initialPos.x + _selectToolOffset);
            _state = false;
            _slider.value = 0;
        }

        public void Enable(Color color)
        {
            // Enabling twice is ignored; color changes on an active tool go through SetColor
            // instead.
            if (_state) return;

            TweenPosition.Begin(gameObject, _timeSetActive, _shiftPos);
            gameObject.GetComponent<UISprite>().color = Color.white;
            if(_activeSprite != null)
            {
                _activeSprite.color = color;
            }
            _state = true;
            _slider.value = 1;
                _EnableSound.Play();
        }

        public void Disable()
        {
            // The grey tint is applied even when already off, so DisableAllTools greys every tool;
            // the rest runs only on an actual state change.
            gameObject.GetComponent<UISprite>().color = _disableColor;

            if (!_state) return;

            if (_activeSprite != null)
            {
                _activeSprite.color = new Color(0, 0, 0, 0);
            }

            TweenPosition.Begin(gameObject, _timeSetActive, _initialPos);
            _state = false;
            _slider.value = 0;
        }

        public void OnClick()
        {
            if (!_state && this.Activated != null)
            {
                this.Activated(_type);
            }
        }

        public void SetColor(Color color)
        {
            if( _activeSprite != null && _state)
            {
                TweenColor.Begin(_activeSprite.gameObject, 0.3f, color);
            }
            
        }

        public void OnValueChanged()
        {
            // Example: with a threshold of 0.5, dragging an off tool's slider to 0.6 raises
            // Activated, and Enable then pushes the value to 1.
            if (_slider.value > _sliderChangeValue && !_state && this.Activated != null)
            {
                this.Activated(_type);
            }
        }
    }
}
