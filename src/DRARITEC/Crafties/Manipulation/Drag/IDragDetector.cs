/*
 * Receives callbacks, each naming the MovableObject, as it is dragged over and then away from the
 * implementer.
 */
#region

#endregion

namespace DRARITEC.Crafties.Manipulation.Drag
{
	public interface IDragDetector
	{
		void OnDragOver(DRARITEC.Crafties.Manipulation.Controllers.MovableObject movableObject);
		void OnDragAway(DRARITEC.Crafties.Manipulation.Controllers.MovableObject movableObject);
	}
}
