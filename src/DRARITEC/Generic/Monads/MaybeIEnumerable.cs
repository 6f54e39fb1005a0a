using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic.Monads
{
    /// <summary>
    /// Monad implementation for IEnumerable type.
    /// </summary>
    public static class MaybeIEnumerable
    {
        /// <summary>
        /// ForEach monad unfolder.
        /// </summary>
        /// <param name="source">Source which could be null.</param>
        /// <param name="action">Action to be executed.</param>
        /// <typeparam name="TSource">Type parameter.</typeparam>
        /// <returns>Input source default.</returns>
        public static IEnumerable<TSource> ForEach<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
        {
            // A null source is skipped. A non-null source is enumerated here, at once. A lazy
            // source runs again if the returned sequence is enumerated later.
            if(source != null)
            {
                foreach (var s in source)
			    {
				    action(s);
                }
            }
            return source;
        }

        /// <summary>
        /// ForEach monad unfolder.
        /// </summary>
        /// <param name="source">Source which could be null.</param>
        /// <param name="action">Action to be executed.</param>
        /// <typeparam name="TSource">Type parameter.</typeparam>
        /// <returns>Input source default.</returns>
        public static IEnumerable<TSource> ForEach<TSource>(this IEnumerable<TSource> source, Action<TSource, int> action)
        {
            if(source != null)
            {
                // The index starts at 0 and counts the items passed to action.
                int i = 0;
                foreach (var s in source)
                {
                    action(s, i++);
                }
            }
            return source;
        }

        /// <summary>
        /// Linq Select wrapper to make sure source is not null.
        /// </summary>
        /// <param name="source">Source object.</param>
        /// <param name="action">Select action.</param>
        /// <typeparam name="TSource">Source type parameter.</typeparam>
        /// <typeparam name="TResult">Selected type parameter.</typeparam>
        /// <returns>Selected IEnumerable or null if source is null.</returns>
        public static IEnumerable<TResult> Map<TSource, TResult>(this IEnumerable<TSource> source,
                                                                 Func<TSource, TResult> action)
        {
            // Select is lazy: action runs only when the result is enumerated, not when Map is
            // called. A null source gives null, not an empty sequence.
            return source != null ? source.Select(action) : null;
        }

        /// <summary>
        /// Gets the value by index from source.
        /// </summary>
        /// <param name="source">Source collection.</param>
        /// <param name="index">Search index.</param>
        /// <typeparam name="T">Type parameter.</typeparam>
        /// <returns>Value if found by index or null if not exists.</returns>
        public static T ByIndex<T>(this IEnumerable<T> source, int index) where T : class
        {
            // A source that is not an IList is copied in full just to reach one element. A null
            // source makes ToList throw ArgumentNullException.
            IList<T> list = source as IList<T> ?? source.ToList();
            // An index at or past Count returns null instead of throwing.
            if(list.Count >= index + 1)
            {
                return list[index];
            }
            return null;
        }
    }
}
