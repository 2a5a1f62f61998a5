using Autodesk.AutoCAD.Geometry;
using Newtonsoft.Json;

namespace DalneNex.Connect.AutoCAD.Brinebex.Model
{
    /// <summary>
    /// A pipe through the wall: its part handle and IFC GUID in the drawing, outer diameter, material and end points
    /// (in the current UCS). Only Size and Series go to the catalogue; the drawing data stays out of the JSON.
    /// </summary>
    public class Pipe
    {
        public Pipe()
        {
        }

        /// <summary>
        /// A pipe known only by its handle and IFC GUID, as stored on a void.
        /// </summary>
        public Pipe(string handle, string ifcGuid)
        {
            Handle = handle;
            IfcGuid = ifcGuid;
        }

        public Pipe(string handle, string ifcGuid, int size, string material, Point3d startPoint, Point3d endPoint)
            : this(handle, ifcGuid)
        {
            Size = size;
            Material = material;
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        /// <summary>
        /// A pipe as read back from a void's unit data: size and series only.
        /// </summary>
        public Pipe(int size, string series)
        {
            Size = size;
            Series = series;
        }

        [JsonIgnore]
        public string Handle { get; set; }

        [JsonIgnore]
        public string IfcGuid { get; set; }

        public int Size { get; set; }

        public string Series { get; set; }

        public string Material { get; set; }

        [JsonIgnore]
        public Point3d StartPoint { get; set; }

        [JsonIgnore]
        public Point3d EndPoint { get; set; }
    }
}
