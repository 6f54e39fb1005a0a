#region


#endregion

namespace DRARITEC.Crafties.Config
{
	/// <summary>
	/// Values are positional, so reordering members changes their numbers.
	/// </summary>
	public enum StateChangeSide
	{
		ThisObjectStateChange,
		Both,
		OtherObjectStateChange,
		MoveState, // Состояние меняется только для того объекта, который двигается
		MixInside
	}
}
