using System;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using Newtonsoft.Json;

namespace DalneNex.Connect.AutoCAD.Brinebex.Serialization
{
    /// <summary>
    /// Writes a unit as BrinebexJsonData: the unit type id, one part per pipe and the side vector.
    /// </summary>
    public class ProvisionSerializer
    {
        public string Serialize(Provision provision, Vector3d sideVector)
        {
            var data = new BrinebexJsonData
            {
                Hull = provision.Hull,
                Parts = provision.Pipes.Select(pipe => $"{provision.Series}{pipe.Size}").ToList(),
                Direction = new BrinebexDirection { X = Math.Round(sideVector.X, 4), Y = Math.Round(sideVector.Y, 4), Z = Math.Round(sideVector.Z, 4) },
            };

            return JsonConvert.SerializeObject(data);
        }
    }
}
