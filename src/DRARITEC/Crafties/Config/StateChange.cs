using DRARITEC.Crafties.Audio;

namespace DRARITEC.Crafties.Config
{
	public class StateChange
	{
		/// <summary>The states it changes from, separated by commas.</summary>
		public string From;

		public string To;
		public Sound Sound;
		public StateChangeKeepStatus KeepStatus;
		public StateChangeSide ChangeSide;
	}
}
