/*
 * Describes an extrusion: a 2D outline raised by Height, with ZOffset as a separate serialized
 * value.
 */
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Numerics;

namespace BelviLix.AutoDesign.Models.Data.Numerics
{
    [DataContract(Namespace = "")]
    public class ExtrusionGeometryData : IExtrusionGeometryData
    {
        /// <summary>
        /// This is a fixed value and is never serialized, so deserialized data always reports
        /// Extrusion.
        /// </summary>
        [IgnoreDataMember]
        public GeometryType Type => GeometryType.Extrusion;
        [DataMember(EmitDefaultValue = false, IsRequired = true)]
        public Polygon2 Outline { get; set; }
        [IgnoreDataMember]
        IPolygon2 IExtrusionGeometryData.Outline => Outline;
        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public double Height { get; set; }
        /// <summary>
        /// Optional in input; when it is missing it stays 0.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public double ZOffset { get; set; }
    }
}
