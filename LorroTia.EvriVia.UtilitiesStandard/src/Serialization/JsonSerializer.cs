/*
 * Static wrappers over Newtonsoft's JsonConvert that turn JSON text into typed or runtime-typed
 * objects and turn objects back into JSON text.
 */
namespace LorroTia.EvriVia.UtilitiesStandard.Serialization {
    using System;

    using LorroTia.EvriVia.Logging;

    using Newtonsoft.Json;

    public static class JsonSerializer {
        private static readonly ILogger logger = LogManager.GetLogger(typeof(JsonSerializer));

        public static T Deserialize<T>(string jsonString) {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }

        public static object Deserialize(string jsonString, Type objectType) {
            return JsonConvert.DeserializeObject(jsonString, objectType);
        }

        /// <summary>
        /// Formatted defaults to true, so callers get indented, multi-line JSON unless they pass
        /// false for compact single-line output.
        /// </summary>
        public static string Serialize<T>(T objectToSerialize, bool formatted = true) {
            return JsonConvert.SerializeObject(objectToSerialize, formatted ? Formatting.Indented : Formatting.None);
        }
    }
}
