using System.Diagnostics;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Models.Data.Numerics
{
    /// <summary>
    /// 2D line segment from Start to End, a value type.
    /// </summary>
    [DebuggerDisplay("({Start}), ({End})")]
    [DataContract(Namespace = "")]
    public struct LineSegment2
    {
        public LineSegment2(IVector2<double> start, IVector2<double> end)
        {
            Start = new Vector2(start.X, start.Y);
            End = new Vector2(end.X, end.Y);
        }

        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public Vector2 Start { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public Vector2 End { get; set; }

        /// <summary>
        /// Unit vector from Start to End.
        /// </summary>
        [IgnoreDataMember]
        public Vector2 Direction => Vector2.Normalize(End - Start);

        [IgnoreDataMember]
        public double Length => (End - Start).Length;
    }
}
