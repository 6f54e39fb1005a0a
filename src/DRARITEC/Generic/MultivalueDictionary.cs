using System.Collections.Generic;

namespace DRARITEC.Generic
{
	/// <summary>
	/// Dictionary with support for multiple values under one key.
	/// </summary>
	public class MultiValueDictionary<Key, Value> : Dictionary<Key, List<Value>>
	{
		/// <summary>
		/// Adds the value under the given key.
		/// </summary>
		/// <param name="key">The key to insert the value under.</param>
		/// <param name="value">The value to insert.</param>
		/// <remarks>On add, the value is not overwritten.</remarks>
		public void Add(Key key, Value value)
		{
			// A list is created on the first Add for a key. Later values append in insertion
			// order, and duplicates are kept.
			List<Value> values;
			if(!TryGetValue(key, out values))
			{
				values = new List<Value>();
				//call the parent add method to appear before the actual values
				Add(key, values);
			}
			values.Add(value);
		}

		/// <summary>
		/// Gets all the values associated with the given key.
		/// </summary>
		/// <param name="key">The key of the values to fetch.</param>
		public IEnumerable<Value> FetchAll(Key key)
		{
			// Fetching consumes: the key is removed and its stored list itself is returned.
			try
			{
				List<Value> list = this[key];
				Remove(key);
				return list;
			}
			catch(KeyNotFoundException)
			{
				throw new KeyNotFoundException("The key '" + key + "' was not present");
			}
		}

		/// <summary>
		/// Gets the first value associated with the given key.
		/// </summary>
		/// <param name="key">The key of the first value to fetch.</param>
		public Value FetchFirst(Key key)
		{
			try
			{
				// Takes the oldest value. Removing the key along with the last value means no
				// empty lists stay behind.
				List<Value> list = this[key];
				var val = list[0];
				if(list.Count > 1)
				{
					list.RemoveAt(0);
				}
				else
				{
					Remove(key);
				}

				return val;
			}
			catch(KeyNotFoundException)
			{
				throw new KeyNotFoundException("The key '" + key + "' was not present");
			}
		}
	}
}
