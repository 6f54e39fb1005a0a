/*
 * Plays and stops an effect, optionally clearing it on stop, and reports whether it is playing.
 */
#region

using UnityEngine;

#endregion

namespace DRARITEC.Unity
{
	public interface IControlableFX
	{
		bool IsPlaying { get; }
		void Play();
		void Stop(bool clear=false);
	}
}
