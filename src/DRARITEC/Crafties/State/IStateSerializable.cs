/*
 * An object carrying a settable UniqueId and a settable ObjectState.
 */
#region

#endregion

namespace DRARITEC.Crafties.State
{
	public interface IStateSerializable
	{
		UniqueId UniqueId { get; set; }
		ObjectState State { get; set; }
	}
}
