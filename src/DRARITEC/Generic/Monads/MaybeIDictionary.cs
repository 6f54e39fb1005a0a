using System;
using System.Collections.Generic;

namespace DRARITEC.Generic.Monads
{
    /// <summary>
    /// IDictionary monad.
    /// </summary>
    public static class MaybeIDictionary
    {
        /// <summary>
        /// ForEach monad unfolder.
        /// </summary>
        /// <param name="source">Source which could be null.</param>
        /// <param name="action">Action to be executed.</param>
        /// <typeparam name="TKey">The 1st type parameter.</typeparam>
        /// <typeparam name="TValue">The 2nd type parameter.</typeparam>
        /// <returns>Input source default.</returns>
        public static IDictionary<TKey, TValue> ForEach<TKey, TValue>(this IDictionary<TKey, TValue> source, Action<TKey, TValue> action)
            where TKey : class
            where TValue : class
        {
            // A null source is skipped without calling action. The source is returned unchanged,
            // even if null, so calls can be chained.
            if(source != null)
            {
                // For a Dictionary, adding or removing keys inside action throws
                // InvalidOperationException during enumeration.
                foreach (var kv in source)
                {
                    action(kv.Key, kv.Value);
                }
            }
            return source;
        }
        
        /// <summary>
        /// Gets the value from source by key or 
        /// default value if source is null or hasn't contain value under key.
        /// </summary>
        /// <param name="source">Destination souce.</param>
        /// <param name="key">Key for search.</param>
        /// <param name="defaultValue">If value not found return.</param>
        /// <typeparam name="TKey">The 1st type parameter.</typeparam>
        /// <typeparam name="TValue">The 2nd type parameter.</typeparam>
        /// <returns>Value.</returns>
        public static TValue ByKey<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key, TValue defaultValue)
            where TValue : class
        {
            TValue value;

            // A stored null value comes back as null; defaultValue is used only when the source is
            // null or the key is absent. A null key passed to a Dictionary throws
            // ArgumentNullException.
            if(source != null && source.TryGetValue(key, out value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the value from source by key or null if source is null or hasn't contain value under key
        /// </summary>
        /// <param name="source">Destination souce.</param>
        /// <param name="key">Key for search.</param>
        /// <typeparam name="TKey">The 1st type parameter.</typeparam>
        /// <typeparam name="TValue">The 2nd type parameter.</typeparam>
        /// <returns>Dictionary value or null.</returns>
        public static TValue ByKeyOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key)
            where TValue : class
        {
            TValue value;

            if(source != null && source.TryGetValue(key, out value))
            {
                return value;
            }
            // Same lookup as ByKey, with null as the fallback.
            return null;
        }
    }
}
