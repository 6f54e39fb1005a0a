/*
 * Six hint kinds, with Consume as the zero default.
 */
#region

#endregion

namespace DRARITEC.Crafties.UI
{
	public enum HintTypes
	{
		Consume,
		UseRequiredInstrument,
		AnimationState,
		Catohare,
		PutObjectToSlot,
		Shower
	}
}
