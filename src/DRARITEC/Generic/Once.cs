using System;

namespace DRARITEC.Generic
{
	/// <summary>
	/// Class, which provides a way to declare a delegate that's executed only once.
	/// </summary>
	public static class Once
	{
		/// <summary>
		/// Creates a delegate that will be executed only once.
		/// </summary>
		/// <param name="evtRemove">The delegate, that invokes the creation of the once delegate.</param>
		/// <param name="action">The action, that will be executed.</param>
		/// <remarks>The evtRemove delegate will be invoked before action.</remarks>
		public static Action Action(Action<Action> evtRemove, Action action)
		{
			// Declared before assignment so the lambda can capture and pass itself.
			Action wrapper = null;
			wrapper = () =>
				{
					// evtRemove receives the wrapper so it can detach it, for example h =>
					// SomeEvent -= h. Because removal happens before action runs, action can raise
					// or resubscribe to the same event without reaching this wrapper.
					evtRemove(wrapper);
					// If the delegate is still called again, action runs again and evtRemove
					// receives null. Running only once depends on evtRemove actually detaching it.
					wrapper = null;
					action();
				};
			return wrapper;
		}

		/// <summary>
		/// Creates a delegate that will be executed only once.
		/// </summary>
		/// <param name="evtRemove">The delegate, that invokes the creation of the once delegate.</param>
		/// <param name="action">The action, that will be executed.</param>
		/// <remarks>The evtRemove delegate will be invoked before action.</remarks>
		public static Action<T> Action<T>(Action<Action<T>> evtRemove, Action<T> action)
		{
			Action<T> wrapper = null;
			wrapper = (x) =>
				{
					evtRemove(wrapper);
					wrapper = null;
					action(x);
				};
			return wrapper;
		}

		/// <summary>
		/// Creates a delegate that will be executed only once.
		/// </summary>
		/// <param name="evtRemove">The delegate, that invokes the creation of the once delegate.</param>
		/// <param name="action">The action, that will be executed.</param>
		/// <remarks>The evtRemove delegate will be invoked before action.</remarks>
		public static Action<T1, T2> Action<T1, T2>(Action<Action<T1, T2>> evtRemove, Action<T1, T2> action)
		{
			Action<T1, T2> wrapper = null;
			wrapper = (x1, x2) =>
				{
					evtRemove(wrapper);
					wrapper = null;
					action(x1, x2);
				};
			return wrapper;
		}

		/// <summary>
		/// Creates a delegate that will be executed only once.
		/// </summary>
		/// <param name="evtRemove">The delegate, that invokes the creation of the once delegate.</param>
		/// <param name="action">The action, that will be executed.</param>
		/// <remarks>The evtRemove delegate will be invoked before action.</remarks>
		public static Action<T1, T2, T3> Action<T1, T2, T3>(Action<Action<T1, T2, T3>> evtRemove, Action<T1, T2, T3> action)
		{
			Action<T1, T2, T3> wrapper = null;
			wrapper = (x1, x2, x3) =>
				{
					evtRemove(wrapper);
					wrapper = null;
					action(x1, x2, x3);
				};
			return wrapper;
		}
	}
}
