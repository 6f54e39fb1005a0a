using System;

namespace DRARITEC.Generic.Monads
{
    /// <summary>
    /// Object monad.
    /// </summary>
    public static class MaybeObjects
    {
        /// <summary>
        /// Do monad unfolder.
        /// </summary>
        /// <param name="source">Source which could be null.</param>
        /// <param name="action">Action to be executed.</param>
        /// <typeparam name="TSource">Type parameter.</typeparam>
        /// <returns>Input source default.</returns>
        public static TSource Do<TSource>(this TSource source, Action<TSource> action) where TSource : class
        {
            // With the class constraint, this is a reference null check. A destroyed
            // UnityEngine.Object still counts as non-null here, because its overloaded == is not
            // used.
            if(source != default(TSource))
            {
                action(source);
            }
            return source;
        }

        /// <summary>
        /// Return monad unfolder.
        /// </summary>
        /// <param name="source">Source which could be null.</param>
        /// <param name="func">Function to be executed.</param>
        /// <param name="defaultValue">Value if source is null.</param>
        /// <typeparam name="TSource">Value monad type parameter.</typeparam>
        /// <typeparam name="TResult">Return type.</typeparam>
        /// <returns>Value monad result type.</returns>
        public static TResult Return<TSource, TResult>(this TSource source, Func<TSource, TResult> func,
                                                       TResult defaultValue = default(TResult))
            where TSource : class
        {
            // func runs only for a non-null source. Its own result may still be null.
            return source != default(TSource) ? func(source) : defaultValue;
        }

        /// <summary>
        /// If monad unfolder.
        /// </summary>
        /// <param name="source">Source which could be null.</param>
        /// <param name="condition">Condition to pass.</param>
        /// <param name="defaultValue">
        /// The default value returned if source is null or condition not pass.
        /// </param>
        /// <typeparam name="TSource">Type parameter.</typeparam>
        /// <returns>If condition is not passed then default returned.</returns>
        public static TSource If<TSource>(this TSource source, Func<TSource, bool> condition, TSource defaultValue = default(TSource))
            where TSource : class
        {
            // Short-circuiting means condition is never called with null.
            return source != default(TSource) && condition(source) ? source : defaultValue;
        }

        /// <summary>
        /// Recover monad. Recover from null value.
        /// </summary>
        /// <param name="source">Source which could be null.</param>
        /// <param name="action">Recovery action.</param>
        /// <typeparam name="TInput">Input source type.</typeparam>
        /// <returns>Source or other object from function result.</returns>
        public static TInput Recover<TInput>(this TInput source, Func<TInput> action) where TInput : class
        {
            // action runs only when source is null, so the fallback is built only on demand.
            return source ?? action();
        }

        /// <summary>
        /// Converts object to type or default value if cast is not valid.
        /// </summary>
        /// <param name="source">Object to cast.</param>
        /// <param name="defaultValue">Default value</param>
        /// <typeparam name="TResult">Result type.</typeparam>
        /// <returns>Input object as TInput if valid otherwise default value.</returns>
        public static TResult ToType<TResult>(this object source, TResult defaultValue = null) where TResult : class
        {
            // "is" is false for null, so a null source returns defaultValue. Instances of derived
            // types cast successfully.
            return source is TResult ? (TResult) source : defaultValue;
        }
    }
}
