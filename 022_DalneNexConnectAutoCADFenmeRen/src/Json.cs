/*
 * JSON shapes for the CustomData string carried on product data, which the insert commands read
 * with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalneNex.Connect.AutoCAD.FenmeRen
{
    public class Accessory
    {
        /// <summary>
        /// These are names for values of Variable; each Accessory becomes one user variable, with
        /// Variable as its name and Product as its value.
        /// </summary>
        public const string BasePlateAccessory = "UserVar1";
        public const string BaseConnectionAccessory = "UserVar2";
        public const string ConnectionPlateAccessory = "UserVar3";
        public const string ProductSafetyAccessory = "UserVar4";

        [JsonProperty("Variable")]
        public string Variable { get; set; }
        [JsonProperty("Product")]
        public string Product { get; set; }
    }

    public class CustomData
    {
        public const string ExhaustPart = "Exhaust";
        public const string OutdoorPart = "Outdoor";
        public const string RoofDuctPart = "RoofDuct";

        [JsonProperty("PartType")]
        public string PartType { get; set; }
        [JsonProperty("UserCode")]
        public string UserCode { get; set; }
        [JsonProperty("HeightLevel")]
        public string HeightLevel { get; set; }
        [JsonProperty("AirFlow")]
        public string AirFlow { get; set; }
        [JsonProperty("SystemId")]
        public string SystemId { get; set; }
        /// <summary>
        /// This may be null or empty when the JSON omits it, and the insert commands then write no
        /// user variables.
        /// </summary>
        [JsonProperty("Accessories")]
        public List<Accessory> Accessories { get; set; }
    }
}
