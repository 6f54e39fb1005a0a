/*
 * Slot occupancy: Free as the zero default, then Eatable or NonEatable.
 */
namespace DRARITEC.Crafties.Manipulation.Controllers
{
	public enum SlotState
	{
		Free,
		Eatable,
		NonEatable
	}
}
