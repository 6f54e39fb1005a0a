/*
 * Thin wrappers over Json.NET's JsonConvert. Each call builds its settings from the type-name
 * handling and contract resolver it is given, so the caller picks both every time.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DRARITEC.Crafties
{
    public static class JsonUtils
    {
        public static string GetJsonString(object obj, TypeNameHandling typeNameHandling, IContractResolver contractResolver)
        {
            return JsonConvert.SerializeObject(obj, GetSettings(typeNameHandling, contractResolver));
        }

        public static T GetObjectFromJson<T>(string json, TypeNameHandling typeNameHandling, IContractResolver contractResolver)
        {
            return JsonConvert.DeserializeObject<T>(json, GetSettings(typeNameHandling, contractResolver));
        }

        /// <summary>
        /// The settings are made anew on each call, so no settings are shared between calls.
        /// </summary>
        private static JsonSerializerSettings GetSettings(TypeNameHandling typeNameHandling, IContractResolver contractResolver)
        {
            return new JsonSerializerSettings { TypeNameHandling = typeNameHandling, ContractResolver = contractResolver };
        }
    }
}
