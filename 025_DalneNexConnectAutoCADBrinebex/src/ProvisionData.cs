/*
 * Holds JSON-serializable data for a provision: its start and end points, the handles and IFC
 * GUIDs of its pipes, and an xref file name. The two Point3d properties are ignored by Json.NET.
 * They read and write the six coordinate properties instead, so each point is stored as three
 * separate numbers, for example StartPointX, StartPointY and StartPointZ.
 */
using Autodesk.AutoCAD.Geometry;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    public class ProvisionData
    {
        [JsonIgnore]
        public Point3d StartPoint
        {
            // A new Point3d is built on each read, so any change to a coordinate property shows up
            // in the next read.
            get { return new Point3d(StartPointX, StartPointY, StartPointZ); }
            set
            {
                StartPointX = value.X;
                StartPointY = value.Y;
                StartPointZ = value.Z;
            }
        }

        [JsonIgnore]
        public Point3d EndPoint
        {
            get { return new Point3d(EndPointX, EndPointY, EndPointZ); }
            set
            {
                EndPointX = value.X;
                EndPointY = value.Y;
                EndPointZ = value.Z;
            }
        }

        [JsonProperty]
        public double StartPointX { get; set; }

        [JsonProperty]
        public double StartPointY { get; set; }

        [JsonProperty]
        public double StartPointZ { get; set; }

        [JsonProperty]
        public double EndPointX { get; set; }

        [JsonProperty]
        public double EndPointY { get; set; }

        [JsonProperty]
        public double EndPointZ { get; set; }

        [JsonProperty]
        public List<string> PipeHandles { get; set; }

        [JsonProperty]
        public List<string> PipeIfcGuids { get; set; }

        [JsonProperty]
        public string XrefFile { get; set; }
    }
}
