/*
 * A serializable 2D line that holds a point, a direction, a slope and a constant term.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace BelviLix.AutoDesign.Models.Data.Numerics
{
    [DataContract(Namespace = "")]
    [DebuggerDisplay("({Start}, {End})")]
    public struct Line2
    {
        [DataMember]
        public Vector2 Point { get; set; }
        [DataMember]
        public Vector2 Direction { get; set; }
        [DataMember]
        public double Slope { get; set; }
        [DataMember]
        public double Constant { get; set; }
    }
}
