/*
 * Seven drop outcomes; NotFound is zero and so is the default value.
 */
#region


#endregion

namespace DRARITEC.Crafties.Manipulation
{
	public enum DropType
	{
		NotFound,
		Panel,
		Drop,
		Surface,
		DontDrop,
		DestroyAfterTouchFinished,
		Consume
	}
}
