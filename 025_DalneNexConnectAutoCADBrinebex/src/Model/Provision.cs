using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalneNex.Connect.AutoCAD.Brinebex.Model
{
    /// <summary>
    /// A provision unit: as chosen in the catalogue (code, series, thickness, comment) or as found in the drawing (the
    /// void's handle and the comment of its note).
    /// </summary>
    public class Provision
    {
        public Provision()
        {
        }

        public Provision(string handle, string comment)
        {
            Handle = handle;
            Comment = comment;
        }

        [JsonIgnore]
        public string Handle { get; set; }

        /// <summary>
        /// The unit type id in the catalogue; its first letter tells the series ("h" floor units, else wall units).
        /// </summary>
        public string Hull { get; set; }

        /// <summary>
        /// The product code, written first in the note of the unit's first void.
        /// </summary>
        public string Code { get; set; }

        public string Comment { get; set; }

        [JsonProperty("Serie")]
        public string Series { get; set; }

        public int Thickness { get; set; }

        public List<Pipe> Pipes { get; set; } = new List<Pipe>();
    }
}
