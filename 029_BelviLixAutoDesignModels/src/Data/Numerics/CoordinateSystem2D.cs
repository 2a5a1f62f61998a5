/*
 * Describes a 2D frame by its two axis vectors, which default to (1,0) and (0,1).
 */
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Models.Data.Numerics
{
    [DataContract(Namespace = "")]
    public class CoordinateSystem2D : ICoordinateSystem2D
    {
        public CoordinateSystem2D()
            : this(new Vector2(1, 0), new Vector2(0, 1))
        {
        }

        public CoordinateSystem2D(Vector2 xAxis, Vector2 yAxis)
        {
            // The axes are stored exactly as given; neither length nor angle is checked.
            XAxis = xAxis;
            YAxis = yAxis;
        }

        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public Vector2 XAxis { get; set; }

        /// <summary>
        /// The interface views return the same concrete vectors and are not serialized, so only
        /// XAxis and YAxis are written.
        /// </summary>
        [IgnoreDataMember]
        IVector2<double> ICoordinateSystem2D.XAxis => XAxis;

        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public Vector2 YAxis { get; set; }

        [IgnoreDataMember]
        IVector2<double> ICoordinateSystem2D.YAxis => YAxis;
    }
}
