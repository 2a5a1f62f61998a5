/*
 * Stores one string property under a key in a JSON dictionary kept in a memory-mapped storage area
 * named by the share id.
 */
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Utils;
using System.Collections.Generic;
using System.Text.Json;

namespace BelviLix.AutoDesign.Common.Services
{
    public class DataSharingService : IDataSharingService
    {
        MemoryMappedFileStorage mmfs = new MemoryMappedFileStorage();

        public void ShareProperty(DataShareId id, string key, string propertyValue)
        {
            // Each call initializes the storage, reads the whole dictionary, replaces or adds the
            // one key, and writes the full JSON back, so keys set earlier are kept.
            mmfs.InitStorage(id.Id, true);

            string toEditValue = mmfs.ReadDataAsJSON(id.Id);

            Dictionary<string, object>? propertyDictionary = JsonSerializer.Deserialize<Dictionary<string, object>>(toEditValue);
            propertyDictionary[key] = propertyValue;

            toEditValue = JsonSerializer.Serialize(propertyDictionary);
            mmfs.WriteDataFromJSON(id.Id, toEditValue);
        }

    }
}
