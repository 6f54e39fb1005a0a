/*
 * Wraps one palette swatch: its type, its color, and a child named "Active" shown as the selection
 * mark. Init copies the sprite color into all UIButton tints so hovering or pressing keeps the
 * swatch color, and must run before SetState or SetColor. ColorContainerClick raises
 * onChangeColorContainer with the type, which PanelPalette turns into a selection.
 */
using System;
using UnityEngine;
using DRARITEC.Crafties.Audio;
using Object = UnityEngine.Object;

namespace DRARITEC.Crafties.CharEditor
{
    [Serializable]
    public class PanelColorContainer : MonoBehaviour
    {

        public event Action<ColorType> onChangeColorContainer;

        public ColorType _type;
        [HideInInspector]
        public GameObject _colorGameObject;
        [HideInInspector]
        public Color _color;

        public void Init()
        {
            _colorGameObject = gameObject;
            _color = _colorGameObject.GetComponent<UISprite>().color;

            // меняем цвета кнопки на тот цвет, что изображен на спрайте
            UIButton button = _colorGameObject.GetComponent<UIButton>();
            button.defaultColor = _color;
            button.hover = _color;
            button.pressed = _color;
            button.disabledColor = _color;

        }

        public void SetState(bool value)
        {
            // Only children named "Active" are shown or hidden and retinted to _color.
            foreach (Transform child in _colorGameObject.transform)
            {
                if (child.gameObject.name == "Active")
                {
                    child.gameObject.SetActive(value);
                    child.gameObject.GetComponent<UISprite>().color = _color;
                }
            }
        }

        public void SetColor(Color color)
        {
            _color = color;
            _colorGameObject.GetComponent<UISprite>().color = color;
            foreach (Transform child in _colorGameObject.transform)
            {
                if (child.gameObject.name == "Active")
                {
                    child.gameObject.GetComponent<UISprite>().color = color;
                }

            }
        }

        public void ColorContainerClick()
        {
            // The palette finds the swatch by _type, not by reference, so swatches sharing a type
            // resolve to the last match in its list.
            onChangeColorContainer(this._type);
            Sound.PaintMix.Play();
        }


    }
}
