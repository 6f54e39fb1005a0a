/*
 * Starts routines from a raw IEnumerator or from an IRoutine, returns the IRoutine, and stops
 * them.
 */
#region

using System.Collections;

#endregion

namespace DRARITEC.Generic.Routines
{
	public interface IRoutineExecutor
	{
		IRoutine StartRoutine(IEnumerator routine);
		IRoutine StartRoutine(IRoutine cr);
		void StopRoutine(IRoutine cr);
	}
}
