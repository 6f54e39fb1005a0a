/*
 * Exposes a colour set in the inspector through IColor so other code can read this object's
 * colour.
 */
using DRARITEC.Crafties.Manipulation.Controllers.PaintedObjects;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation
{
    class ColorsController : InteractiveObjectController, IColor
    {
        [SerializeField]
        private Color _color;

        public Color Color {
            get { return _color; } 
        }
    }
}
