/*
 * Internal callbacks for when dragging above a MovableObject starts and finishes, each given that
 * object.
 */
namespace DRARITEC.Scripts.Manipulation.Drag
{
	using Crafties.Manipulation.Controllers;

	internal interface IDragAboveMovableObject
	{
		void DragAboveMovableObjectStarted(MovableObject movableObject);

		void DragAboveMovableObjectFinished(MovableObject movableObject);
	}
}
