namespace DRARITEC.Generic.Routines
{
    /// <summary>
    /// Returns true while the routine still has steps; a null routine counts as already done.
    /// </summary>
    public static class RoutineExecute
    {
        #region IRoutine

        // second way for execute routine
        // it returns true when routine still active
        // when returns false - routine is finished
        public static bool Execute(this IRoutine routine)
        {
            return routine != null && routine.MoveNext();
        }

        // alternative, clears reference to routine
        public static bool Execute(ref IRoutine routine)
        {
            if (routine == null)
            {
                return false;
            }

            // When the routine completes, the caller's variable is set to null, so later calls
            // return false without stepping it again.
            if (routine.MoveNext() == false)
            {
                routine = null;
                return false;
            }

            return true;
        }

        // convert exit value to type using casting
        public static T GetExitValue<T>(this Routine routine)
        {
            if (routine.IsFinished == false)
            {
                throw new System.Exception("Routine is not finished");
            }

            // A null exit value gives default(T); any other value is cast and must already be a T.
            return (routine.ExitValue != null) ? ((T)routine.ExitValue) : default(T);
        }

        // handy extension method
        public static bool IsNullOrFinished(this IRoutine routine)
        {
            return (routine == null) || routine.IsFinished;
        }

        #endregion
    }
}
