/*
 * Declares the OnEat callback, which takes no arguments and returns nothing.
 */
#region

#endregion

namespace DRARITEC.Crafties.Manipulation.Interfaces
{
	public interface IEatable
	{
		void OnEat();
	}
}
