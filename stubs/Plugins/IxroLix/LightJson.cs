// Stands in for the IxroLix analytics SDK: its small JSON writer.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxroLix.Events
{
    public static class LightJson
    {
        public static string ToJson(IDictionary<string, object> dict)
        {
            return JsonConvert.SerializeObject(dict);
        }
    }
}
