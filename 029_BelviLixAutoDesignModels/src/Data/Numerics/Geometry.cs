/*
 * Wraps geometry data of any kind, and serializes it through the one concrete slot for extrusions.
 */
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Numerics;

namespace BelviLix.AutoDesign.Models.Data.Numerics
{
    [DataContract(Namespace = "")]
    public class Geometry : IGeometry
    {
        [IgnoreDataMember]
        public GeometryType Type => Data?.Type ?? GeometryType.None;
        [IgnoreDataMember]
        public IGeometryData Data { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public ExtrusionGeometryData ExtrusionData
        {
            // Returns null when Data holds another kind of geometry data, so that data is not
            // written out.
            get => Data as ExtrusionGeometryData;
            set
            {
                Data = value;
            }
        }
    }
}
