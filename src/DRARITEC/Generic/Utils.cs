/*
 * Small language helpers: swapping two variables by reference, and running code so that any
 * exception is caught and handed to an optional callback instead of propagating.
 */
using System;
using DRARITEC.Generic.Extensions;

namespace DRARITEC.Generic
{
    public static class Utils
    {
        #region Language

        public static void Swap<T>(ref T a, ref T b)
        {
            var temp = a;
            a = b;
            b = temp;
        }

        public static bool Try(Action action, Action<Exception> onFail = null)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                // Every exception type is caught, so the caller learns of the failure only through
                // the false result and onFail.
                onFail.Dispatch(exception);

                return false;
            }

            return true;
        }

        public static T TryFunc<T>(Func<T> action, Action<Exception> onFail = null)
        {
            try
            {
                return action();
            }
            catch (Exception exception)
            {
                onFail.Dispatch(exception);
            }

            // On failure the result is default(T), for example 0 or null, which looks the same as
            // a call that really returned that value.
            return default;
        }

        #endregion
    }
}
