/*
 * Stores string properties under a share id in memory-mapped file storage by read-modify-write:
 * each ShareProperty call initialises the storage for the id, reads its JSON into a dictionary,
 * sets the key and writes the whole JSON back.
 */
using System.Collections.Generic;
using System.Text.Json;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Utils;

namespace BelviLix.AutoDesign.Common.Services
{
    // Design of short term memory
    public class DataSharingService : IDataSharingService
    {
        private MemoryMappedFileStorage _mmfs = new MemoryMappedFileStorage();

        public void ShareProperty(DataShareId id, string key, string propertyValue)
        {
            _mmfs.InitStorage(id.Id, true);

            string json = _mmfs.ReadDataAsJSON(id.Id);
            // Values already stored come back as JsonElement, which serialises back unchanged, so
            // earlier properties of any JSON kind survive the rewrite.
            var dict = JsonSerializer.Deserialize<Dictionary<string, object>>(json);

            // The indexer adds a missing key or overwrites an existing one; keys compare
            // case-sensitively under the default dictionary comparer.
            dict[key] = propertyValue; // set new property value

            json = JsonSerializer.Serialize(dict);
            _mmfs.WriteDataFromJSON(id.Id, json);
        }
    }
}
