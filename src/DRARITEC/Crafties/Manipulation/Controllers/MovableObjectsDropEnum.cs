/*
 * Three drop behaviors: Default as zero, then DontDrop and DestroyAfterTouchFinished.
 */
#region

#endregion

namespace DRARITEC.Crafties.Manipulation.Controllers
{
	public enum MovableObjectsDropEnum
	{
		Default,
		DontDrop,
		DestroyAfterTouchFinished
	}
}
