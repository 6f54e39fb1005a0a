/*
 * Four panel tween phases, Openning, Open, Closing and Close, numbered zero to three.
 */
#region

#endregion

namespace DRARITEC.Crafties.UI
{
	public enum PanelTweenState
	{
		Openning,
		Open,
		Closing,
		Close
	}
}
