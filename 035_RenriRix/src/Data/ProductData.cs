using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using RenriRix.Data.Cloud;
using RenriRix.Enums;
using RenriRix.Interfaces;

namespace RenriRix.Data
{
    /// <summary>
    /// A selected product on the host's side: the page's data plus the downloaded streams and the insert state.
    /// </summary>
    public class ProductData : ProductDataCloud, IProductData
    {
        [JsonIgnore]
        public MemoryStream QpdStream { get; set; }

        [JsonIgnore]
        public MemoryStream MrvStream { get; set; }

        [JsonIgnore]
        public MemoryStream RfaStream { get; set; }

        Stream IProductData.QpdStream => QpdStream;

        public bool HasQpdStream => QpdStream != null && QpdStream.Length > 0;
        public bool HasMrvStream => MrvStream != null && MrvStream.Length > 0;
        public bool HasRfaStream => RfaStream != null && RfaStream.Length > 0;
        public bool HasDataStream => HasQpdStream || HasMrvStream || HasRfaStream;

        /// <summary> Platform the ZIP of the product's files is asked for. </summary>
        public string TargetPlatform { get; set; }

        public InsertState InsertState { get; set; }
        public string InsertStateUserMessage { get; set; }
        public bool IsCancelled { get; set; }
        public BelviLixApiResultType InsertToDatasetResult { get; set; }

        /// <summary> Changes the selection tool made to the product's database records. </summary>
        public List<ProductModification> Modifications { get; set; }

        /// <summary> The insert state of each variant of a family insert. </summary>
        public Dictionary<string, InsertState> VariantIDs { get; set; }
    }
}
