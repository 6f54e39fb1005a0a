#region

using System.Collections;

#endregion

namespace DRARITEC.Generic.Routines
{
	/// <summary>
	/// Extends IEnumerator, so a routine is stepped with MoveNext like any coroutine.
	/// </summary>
	public interface IRoutine : IEnumerator
	{
		bool IsStarted { get; }
		bool IsFinished { get; }
		
		/// <summary>
		/// Ломает (то есть останавливает) yield-routine. Если ломать параллельную рутину, прерывает только ту, основную, которую вы включили
		/// весь список останавливать через этот метод нельзя
		/// </summary>
		void Break();

		object ExitValue { get; }
	}
}
