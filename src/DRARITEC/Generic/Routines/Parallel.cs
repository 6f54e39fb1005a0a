namespace DRARITEC.Generic.Routines
{
	/// <summary>
	/// A class used to start/stop routines using the RunRoutine of the Coroutine MonoBehaviour.
	/// </summary>
	/// <remarks>The Parallel object reference must always return either an IRoutine or an IEnumerator.</remarks>
	public class Parallel
	{
		/// <summary>
		/// Gets the IRoutine to start or stop.
		/// </summary>
		public IRoutine Routine
		{
			get; private set;
		}

		/// <summary>
		/// Gets a value indicating whether the routine is to be started or stopped.
		/// </summary>
		public bool IsStart
		{
			get; private set;
		}

		/// <summary>
		/// Creates a parallel start object from the given IEnumerator.
		/// </summary>
		/// <param name="routine"></param>
		public static Parallel Start(System.Collections.IEnumerator routine)
		{
			// The IEnumerator is wrapped in a new Routine. To stop it later, keep this Parallel's
			// Routine, not the raw enumerator.
			return Start(new Routine(routine));
		}

		/// <summary>
		/// Creates a parallel start object from the given IRoutine.
		/// </summary>
		/// <param name="routine"></param>
		public static Parallel Start(IRoutine routine)
		{
			// Private setters mean instances come only from these factories. IsStart tells a start
			// request from a stop request.
			return new Parallel { Routine = routine, IsStart = true };
		}

		/// <summary>
		/// Creates a parallel stop object from the given IRoutine.
		/// </summary>
		/// <param name="routine"></param>
		public static Parallel Stop(IRoutine routine)
		{
			// Stop must be given the same IRoutine instance that was started.
			return new Parallel { Routine = routine, IsStart = false };
		}
	}
}
