using System;
using System.Text;
using BelviLix.AutoDesign.Common.Utils;

namespace BelviLix.AutoDesign.Common.Extensions
{
    /// <summary>
    /// JSON text in a memory mapped file storage. The text ends at the first NUL byte, so an empty
    /// storage reads as an empty JSON object.
    /// </summary>
    internal static class MemoryMappedFileStorageExtensions
    {
        internal static string ReadDataAsJSON(this MemoryMappedFileStorage storage, string id)
        {
            byte[] data = storage.ReadData(id);
            int length = Array.IndexOf(data, (byte)0);
            string json = Encoding.UTF8.GetString(data, 0, length < 0 ? data.Length : length);
            return string.IsNullOrWhiteSpace(json) ? "{}" : json;
        }

        internal static void WriteDataFromJSON(this MemoryMappedFileStorage storage, string id, string json)
        {
            // The terminating NUL ends the text before the rest of an earlier, longer text.
            storage.WriteData(id, Encoding.UTF8.GetBytes(json + '\0'));
        }
    }
}
