/*
 * Three hand choices: either hand, left only, or right only.
 */
namespace DRARITEC.Crafties.Config
{
	public enum HandState
	{
		AnyHand,
		LeftHand,
		RightHand
	}
}
