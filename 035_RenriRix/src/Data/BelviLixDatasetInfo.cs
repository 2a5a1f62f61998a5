using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using RenriRix.Interfaces;

namespace RenriRix.Data
{
    /// <summary>
    /// The CAD add-on's product dataset: its database stream and the products read from it, which the product page asks
    /// for (GetDatasetInfo).
    /// </summary>
    public class BelviLixDatasetInfo : IDalneNexBelviLixDatasetInfo
    {
        [JsonIgnore]
        public MemoryStream DatasetStream { get; set; }

        public List<DatasetEntry> DatasetEntries { get; set; }

        [JsonIgnore]
        public bool HasDatasetInfoAvailable => DatasetStream != null && DatasetStream.Length > 0;

        /// <summary> Reads the products of the dataset stream (none when there is no stream). </summary>
        public void InitializeDatasetEntries()
        {
            DatasetEntries = HasDatasetInfoAvailable ? Utils.QPD.DatasetReader.ReadEntries(DatasetStream) : new List<DatasetEntry>();
        }
    }
}
