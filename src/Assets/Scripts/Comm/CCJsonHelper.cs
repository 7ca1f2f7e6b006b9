using Newtonsoft.Json;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// JSON for saved commands and parameters. The concrete class travels with the data ($type),
    /// so a value held as a base class (a command's AnyBaseParameter, or a frame parameter read
    /// into AnyBaseParameter) comes back as the class that was saved. A vector's normalized
    /// property returns an equal vector once it is of unit length; that repeat is left out
    /// instead of failing the write.
    /// </summary>
    public static class CCJsonHelper
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string ToJson(object _value)
        {
            return JsonConvert.SerializeObject(_value, typeof(object), settings);
        }

        public static void FromJson<T>(string _json, out T _value)
        {
            _value = JsonConvert.DeserializeObject<T>(_json, settings);
        }
    }
}
