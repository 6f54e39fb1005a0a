/*
 * One parameterless OnTap callback, public to any assembly.
 */
#region

#endregion

namespace DRARITEC.Crafties.Manipulation.Tap
{
	public interface ITapDetector
	{
		void OnTap();
	}
}
