/*
 * Four placement modes, each pairing floating or floor resting with or without an effect.
 */
namespace DRARITEC.Crafties.Config
{
	public enum FloatMethod
	{
		FloatInWater,
		StayOnFloor,
		StayOnFloorWithoutEffect,
		FloatInWaterWithoutEffect
	}
}
