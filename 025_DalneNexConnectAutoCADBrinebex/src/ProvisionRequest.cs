/*
 * Carries request data to the product selection. InsertUnit fills distance, thickness, series and
 * pipes, while ViewUnit fills the selected id, comment, series, pipes and side vector. Series uses
 * the JSON name "Serie".
 */
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    public class ProvisionRequest
    {
        public int Distance { get; set; }
        public int Thickness { get; set; }

        [JsonProperty("Serie")]
        public string Series { get; set; }
        public string SelectedProvisionId { get; set; }
        public string Comment { get; set; }
        public string SideVector { get; set; }
        public List<Pipe> Pipes { get; set; } = new List<Pipe>();
    }
}
