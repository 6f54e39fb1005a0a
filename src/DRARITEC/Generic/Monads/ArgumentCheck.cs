/*
 * Extension methods that check a value inline in a call chain. Each one returns its source
 * unchanged when the check passes, so calls can be chained. On failure, some overloads throw and
 * the others log through Unity's Debug.LogError and still return the source.
 */
using System;
using UnityEngine;

namespace DRARITEC.Generic.Monads
{
    public static class ArgumentCheck
    {
        public static TSource CheckNull<TSource>(this TSource source, Exception exceptionToThrow)
            where TSource : class
        {
            if(source == null)
            {
                throw exceptionToThrow;
            }
            return source;
        }

        /// <summary>
        /// This overload never throws: a null source is logged and then returned, so the caller
        /// must still handle null afterwards.
        /// </summary>
        public static TSource CheckNull<TSource>(this TSource source, string logString,
                                                 UnityEngine.Object objectToHighlight = null)
            where TSource : class
        {
            if (source == null)
            {
                // Passing the Unity object as context lets the console entry highlight that object
                // when the entry is selected.
                if (objectToHighlight != null)
                {
                    Debug.LogError(logString, objectToHighlight);
                }
                else
                {
                    Debug.LogError(logString);
                }
            }
            return source;
        }

        /// <summary>
        /// The exception factory runs only when source is null, so a non-null source never builds
        /// an exception.
        /// </summary>
        public static TSource CheckNull<TSource>(this TSource source, Func<Exception> exceptionSource)
            where TSource : class
        {
            if (source == null)
            {
                throw exceptionSource();
            }
            return source;
        }

        /// <summary>
        /// checkCondition receives source even when it is null, so the predicate must handle null
        /// itself.
        /// </summary>
        public static TSource Check<TSource>(this TSource source, Func<TSource, bool> checkCondition,
                                             Func<TSource, Exception> exceptionSource)
            where TSource : class
        {
            if (!checkCondition(source))
            {
                throw exceptionSource(source);
            }
            return source;
        }

        /// <summary>
        /// This overload has no class constraint, so value types can be checked too; failure only
        /// logs.
        /// </summary>
        public static TSource Check<TSource>(this TSource source, Func<TSource, bool> checkCondition,
                                             Func<TSource, string> messageFunc)
        {
            if (!checkCondition(source))
            {
                Debug.LogError(messageFunc(source));
            }
            return source;
        }
    }
}
