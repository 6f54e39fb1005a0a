using System.Collections.Generic;

namespace DRARITEC.Generic
{
    /// <summary>
    /// Immutable dictionary.
    /// </summary>
    public class ImmutableDictionary<TKey,TValue> : System.Collections.IEnumerable
    {
        /// <summary>
        /// The inner dictionary.
        /// </summary>
        private readonly Dictionary<TKey,TValue> _innerDictionary;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="innerDictionary">The inner dictionary.</param>
        public ImmutableDictionary(Dictionary<TKey,TValue> innerDictionary)
        {
            // The passed dictionary is wrapped, not copied. Whoever still holds it can change it,
            // and those changes show through here.
            _innerDictionary = innerDictionary;
        }
 
        /// <summary>
        /// Enumerate through the dictionary.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Forwards to the generic enumerator, so a non-generic foreach still yields
            // KeyValuePair items.
            return GetEnumerator();
        }
 
        /// <summary>
        /// Gets a value by key from immutable dictionary.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <value>The value referenced by key.</value>
        public TValue this[TKey key]
        {
            // A missing key throws KeyNotFoundException, as Dictionary does.
            get { return _innerDictionary[key]; }
        }
        
        /// <summary>
        /// Gets all the keys from immutable dictionary.
        /// </summary>
        /// <value>Collection keys.</value>
        public ICollection<TKey> Keys
        {
            // Keys and Values are live views of the inner dictionary. Calling Add on them throws
            // NotSupportedException.
            get { return _innerDictionary.Keys; }
        }
        
        /// <summary>
        /// Gets all values from immutable dictionary.
        /// </summary>
        /// <value>Collection of values.</value>
        public ICollection<TValue> Values
        {
            get { return _innerDictionary.Values; }
        }

        /// <summary>
        /// Gets the count
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get { return _innerDictionary.Count; }
        }

        /// <summary>
        /// Checks whether the inner dictionary contains the given key.
        /// </summary>
        /// <param name="key">Key to check.</param>
        /// <returns>True if it contains the key, false otherwise.</returns>
        public bool ContainsKey(TKey key)
        {
            return _innerDictionary.ContainsKey(key);
        }
 
        /// <summary>
        /// Enumerate through the dictionary.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey,TValue>> GetEnumerator()
        {
            return _innerDictionary.GetEnumerator();
        }
        
        /// <summary>
        /// Tries to get the value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The reference to the value.</param>
        /// <returns>The value referenced by key if found, otherwise the default value of the type.</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            // When the key is missing, value is set to default(TValue) and the method returns
            // false.
            return _innerDictionary.TryGetValue(key, out value);
        }
    }
}
