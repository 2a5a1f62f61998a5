using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenriRix.Data
{
    /// <summary>
    /// A fluid the page's fluid selection gives (FluidPropertiesInsert): its name and the properties the page sends.
    /// </summary>
    public class FluidProperties
    {
        public string Name { get; set; }
        public double? Temperature { get; set; }
        public double? Concentration { get; set; }
        public double? Density { get; set; }
        public double? Viscosity { get; set; }
        public double? SpecificHeatCapacity { get; set; }

        [JsonExtensionData]
        public IDictionary<string, JToken> OtherProperties { get; set; }
    }
}
