/*
 * Thin pass-throughs to Newtonsoft.Json's JsonConvert with its default settings.
 */
using Newtonsoft.Json;

namespace RenriRix
{
    public static class JSonSerializeUtils
    {
        public static T DeserializeObject<T>(string json) => JsonConvert.DeserializeObject<T>(json);

        public static string SerializeObject(object value) => JsonConvert.SerializeObject(value);
    }
}
