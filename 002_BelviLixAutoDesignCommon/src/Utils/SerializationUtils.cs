using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.Json;

namespace BelviLix.AutoDesign.Common.Utils
{
    /// <summary>
    /// Mixes two serializers, so data written by the data-contract methods should be read back with
    /// the data-contract methods.
    /// </summary>
    public static class SerializationUtils
    {
        /// <summary>
        /// Checks if the string, that is, the json string is valid (it has been serialized correctly)
        /// </summary>
        /// <param name="json">json format string</param>
        /// <returns>true if the string is of the correct format, otherwise false</returns>
        public static bool IsValidJSON(string json)
        {
            // Whitespace-only input is rejected here so it never reaches the parser.
            if (string.IsNullOrEmpty(json) || string.IsNullOrWhiteSpace(json))
            {
                return false;
            }

            try
            {
                // Any parse failure, including malformed input, is reported as false rather than
                // thrown.
                JsonDocument.Parse(json);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Serializes the given source object to json using DataContractJsonSerializer
        /// </summary>
        /// <param name="sourceObj">Source object to serialize</param>
        /// <returns></returns>
        public static string SerializeToJSONUsingDataContracts(object sourceObj)
        {
            // The serializer is built from the runtime type, so members of a derived class are
            // written even when the static type is a base class.
            DataContractJsonSerializer jsonSer = new DataContractJsonSerializer(sourceObj.GetType());
            var ms = new MemoryStream();

            jsonSer.WriteObject(ms, sourceObj);

            // GetBuffer returns the whole internal buffer, which can be longer than the written
            // data; the unused tail is zero bytes, and trimming NUL characters removes it.
            string serializedString = Encoding.UTF8.GetString(ms.GetBuffer()).Trim(((char)0x0));
            return serializedString;
        }

        /// <summary>
        /// Deserialize the given json using DataContractJsonSerializer. You can deserialize using only this function, which uses DataContracts.
        /// So the object that is implementing the ISerializable must be declared with DataContract and DataMembers
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public static T DeserializeFromJSONUsingDataContracts<T>(string json) where T : class
        {
            DataContractJsonSerializer jsonSer = new DataContractJsonSerializer(typeof(T));
            // A result that cannot be cast to T comes back as null, not as an exception.
            T deserializedObj = jsonSer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(json))) as T;

            return deserializedObj;
        }

        /// <summary>
        /// Serialize the given object to a json. Does NOT need to have the DataContract declarations, 
        /// but optionally see https://docs.microsoft.com/en-us/dotnet/standard/serialization/system-text-json-how-to#addattributes
        /// </summary>
        /// <param name="sourceObj">Object to serialize</param>
        /// <returns></returns>
        public static string SerializeToJSON(object sourceObj)
        {
            // Null options means the System.Text.Json defaults are used, so property names are
            // written exactly as declared.
            return JsonSerializer.Serialize(sourceObj, (JsonSerializerOptions)null);
        }

        /// <summary>
        /// Serialize the given object to a json as the given type (its members only); a null type means
        /// the object's own type.
        /// </summary>
        /// <param name="sourceObj">Object to serialize</param>
        /// <param name="type">Type to serialize the object as</param>
        /// <returns></returns>
        public static string SerializeToJSON(object sourceObj, Type type)
        {
            return JsonSerializer.Serialize(sourceObj, type ?? sourceObj?.GetType() ?? typeof(object), (JsonSerializerOptions)null);
        }

        /// <summary>
        /// Deserializes given JSON string to specific object type using System.Text.Json
        /// </summary>
        /// <typeparam name="T">Target object type</typeparam>
        /// <param name="json">JSON string</param>
        /// <param name="obj">Deserialized object</param>
        /// <returns>True if the deserialization succeeded, obj contains the deserialized object</returns>
        public static bool TryDeserializeFromJSON<T>(string json, out T obj)
        {
            try
            {
                // Any exception from the deserializer, including one for null input, turns into a
                // false result.
                obj = DeserializeFromJSON<T>(json); ;
                return true;
            }
            catch (Exception)
            {
                obj = default;
                return false;
            }
        }

        /// <summary>
        /// Deserializes given JSON string to string to specific object type using System.Text.Json
        /// </summary>
        /// <typeparam name="T">Target object type</typeparam>
        /// <param name="json">JSON string</param>
        /// <returns>json as target object type or default object</returns>
        public static T DeserializeFromJSON<T>(string json)
        {
            // Uses the default options, so property name matching is case-sensitive.
            return JsonSerializer.Deserialize<T>(json, (JsonSerializerOptions)null);
        }
    }
}
