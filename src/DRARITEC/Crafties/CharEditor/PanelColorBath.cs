/*
 * Implements a mixing bath: a hidden color container that appears with the first color put in and
 * blends each further color into itself. Colors arrive by dropping a swatch on the bath, or by
 * choosing a swatch in the palette, which arms mixing, and then clicking the bath. After each
 * change the bath fires its own container click, so the palette selects the bath color.
 * PanelPalette calls ColorMixCondition on both baths to arm or disarm mixing.
 */
using System;
using DRARITEC.Crafties.Audio;
using UnityEngine;
using DRARITEC.Crafties.CharEditor.ColorBlender;
using Object = UnityEngine.Object;

namespace DRARITEC.Crafties.CharEditor
{
    public class PanelColorBath : MonoBehaviour
    {
        /// <summary>
        /// Active only while the bath holds a color; its active state decides between filling and
        /// mixing.
        /// </summary>
        public GameObject _colorInBathGO;
        private PanelColorContainer _colorContainerInBath;
        /// <summary>
        /// Armed by a palette color pick; each click branch that uses it clears it again.
        /// </summary>
        private bool _isCanColorMix;
        private PanelColorContainer _currentSelectedColorContainer;

        void Start()
        {
            UIEventListener.Get(gameObject).onDrop += OnDropOver;
            _colorInBathGO.GetComponent<BoxCollider>().enabled = false;
            _colorContainerInBath = _colorInBathGO.GetComponent<PanelColorContainer>();
            _isCanColorMix = false;
        }

        private void OnDropOver(GameObject go, GameObject draggedObject)
        {
            // Only objects carrying a PanelColorContainer count; afterwards the palette is made to
            // select the bath color.
            if (draggedObject.GetComponent<PanelColorContainer>() != null)
            {
                ColorDroppedToBath(draggedObject);
                _colorContainerInBath.ColorContainerClick();
            }
        }

        public void ColorMixCondition(bool state, PanelColorContainer colorContainer)
        {
            _isCanColorMix = state;
            _currentSelectedColorContainer = colorContainer;
        }

        //Добавление цвета в ведро
        public void ColorDroppedToBath(GameObject newColorGO)
        {
            if (newColorGO.GetComponent<PanelColorContainer>() != null)
            {
                var colorContainer = newColorGO.GetComponent<PanelColorContainer>();
                if (_colorInBathGO.activeSelf)
                {
                    MixBathColor(colorContainer);
                }
                else
                {
                    SetBathColor(colorContainer);
                }
            }
        }

        //Очистка ведра
        public void CleanBath()
        {
            // Back to white and hidden, so the next color dropped in fills instead of mixing.
            _colorContainerInBath.SetColor(Color.white);
            _colorInBathGO.GetComponent<BoxCollider>().enabled = false;
            _colorInBathGO.SetActive(false);
        }

        //При клике на ведро
        public void ColorBathClick()
        {
            // Cases: holding a color and unarmed selects the bath color; holding and armed with a
            // swatch other than Mix1/Mix2 blends it in; empty and armed fills the bath. Empty and
            // unarmed does nothing.
            if (_colorInBathGO.activeSelf && !_isCanColorMix)
            {
                _colorContainerInBath.ColorContainerClick();
            }
            else if (_colorInBathGO.activeSelf && _isCanColorMix &&
                (_currentSelectedColorContainer._type != ColorType.Mix1 &&
                _currentSelectedColorContainer._type != ColorType.Mix2))
            {
                MixBathColor(_currentSelectedColorContainer);
                _isCanColorMix = false;
            }
            else if (!_colorInBathGO.activeSelf && _isCanColorMix)
            {
                SetBathColor(_currentSelectedColorContainer);
                _isCanColorMix = false;
            }
        }

        private void SetBathColor(PanelColorContainer newColorContainer)
        {
            _colorInBathGO.SetActive(true);
            // _color is set before the click because the palette's handler reads the container's
            // _color; SetColor then repaints the sprites.
            _colorContainerInBath._color = newColorContainer._color;
            _colorContainerInBath.ColorContainerClick();
            _colorContainerInBath.SetColor(newColorContainer._color);
        }

        private void MixBathColor(PanelColorContainer newColorContainer)
        {
            // The current bath color and the incoming one are blended, and the result replaces the
            // bath color in the same order as SetBathColor.
            Color blendedColor = ColorBlender.ColorBlender.Blend(_colorContainerInBath._color, newColorContainer._color);
            _colorContainerInBath._color = blendedColor;
            _colorContainerInBath.ColorContainerClick();
            _colorContainerInBath.SetColor(blendedColor);
            Sound.PaintMix.Play();
        }
    }
}
