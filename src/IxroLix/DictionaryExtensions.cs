/*
 * ToJson hands the dictionary to LightJson. Put adds an entry and returns the same dictionary for
 * chaining. Add throws on a duplicate key.
 */
using System.Collections.Generic;
using IxroLix.Events;

namespace IxroLix
{
    public static class DictionaryExtensions
    {
        public static string ToJson(this IDictionary<string, object> dict)
        {
            return LightJson.ToJson(dict);
        }

        public static IDictionary<string, object> Put(this IDictionary<string, object> dict, string key, object val)
        {
            dict.Add(key, val);
            return dict;
        }
    }
}
