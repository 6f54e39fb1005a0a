using DRARITEC.Scripts.Manipulation.Drag;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Crafties.Manipulation.Controllers.PaintedObjects
{
    /// <summary>
    /// On a paint roller: dragged over a paint pot it takes the pot's colour; dragged over an item
    /// with a colour container it paints it, mixing the colours.
    /// </summary>
    public class RollerPainter : SceneObject, IDragAboveMovableObject
    {
        private RollerController _roller;

        public override void Awake()
        {
            base.Awake();
            _roller = GetComponentInChildren<RollerController>();
        }

        public void DragAboveMovableObjectStarted(MovableObject movableObject)
        {
            var paint = movableObject.GetComponentInChildren<IColor>();
            var container = movableObject.GetComponentInChildren<ColorContainer>();
            if (paint != null)
            {
                _roller.ChangeColor(paint.Color);
            }
            else if (container != null && _roller.isColored)
            {
                container.ChangeColor(_roller.Color);
            }
        }

        public void DragAboveMovableObjectFinished(MovableObject movableObject)
        {
        }
    }
}
