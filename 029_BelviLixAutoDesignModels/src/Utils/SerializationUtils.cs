/*
 * JSON round-trip helpers built on DataContractJsonSerializer with a fixed date format. The
 * DataMember names and flags on the model classes decide the JSON shape in both directions.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace BelviLix.AutoDesign.Models.Utils
{
    public static class SerializationUtils
    {
        public static string SerializeToJSONUsingDataContracts(object sourceObj)
        {
            // Serializes by the runtime type of sourceObj, so a null argument throws at the
            // GetType call.
            var ser = new DataContractJsonSerializer(sourceObj.GetType(), new DataContractJsonSerializerSettings
            {
                DateTimeFormat = new DateTimeFormat("yyyy-MM-ddTHH:mm:ss.fffffffZ")
            });

            var mss = new MemoryStream();
            ser.WriteObject(mss, sourceObj);
            // GetBuffer returns the whole backing array, which can be longer than the bytes
            // written. Trimming NUL characters removes that unused tail.
            var result = (Encoding.UTF8.GetString(mss.GetBuffer())).Trim('\0');
            return result;
        }

        public static T DeserializeFromJSONUsingDataContracts<T>(string json) where T: class
        {
            var ser = new DataContractJsonSerializer(typeof(T), new DataContractJsonSerializerSettings
            {
                DateTimeFormat = new DateTimeFormat("yyyy-MM-ddTHH:mm:ss.fffffffZ")
            });


            var mss = new MemoryStream(Encoding.UTF8.GetBytes(json));
            // The as cast yields null instead of throwing when the deserialized object is not a T.
            var result = ser.ReadObject(mss) as T;
            return result;
        }
    }
}
