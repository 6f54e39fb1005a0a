/*
 * Reports through a read-only flag whether the object is cooked.
 */
#region

#endregion

namespace DRARITEC.Crafties.Manipulation.Interfaces
{
	public interface ICooked
	{
		bool IsCooked { get; }
	}
}
