/*
 * Two values: DestroyObject as the zero default, and KeepObject.
 */
#region


#endregion

namespace DRARITEC.Crafties.Config
{
	public enum StateChangeKeepStatus
	{
		DestroyObject,
		KeepObject
	}
}
