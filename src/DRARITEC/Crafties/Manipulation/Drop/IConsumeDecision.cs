/*
 * Decides, for each consuming slot and dropped object, whether consumption should happen.
 */
#region

using DRARITEC.Crafties.Manipulation.Controllers;

#endregion

namespace DRARITEC.Crafties.Manipulation.Drop
{
	public interface IConsumeDecision
	{
		bool NeedToConsume(ConsumeSlotDropDetector slotDropDetector, MovableObject otherObject);
	}
}
