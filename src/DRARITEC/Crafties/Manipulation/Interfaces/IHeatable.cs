/*
 * Paired callbacks OnHeatUp and OnHeatDown, both parameterless and without a result.
 */
#region

#endregion

namespace DRARITEC.Crafties.Manipulation.Interfaces
{
	public interface IHeatable
	{
		void OnHeatUp();
		void OnHeatDown();
	}
}
