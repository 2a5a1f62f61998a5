/*
 * A straight segment between a start RoutePoint and an end RoutePoint. Its direction and length
 * are derived from the two positions each time they are read rather than stored.
 */
using System;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Enums;
using System.Runtime.Serialization;
using System.Diagnostics;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Data.Result
{
    [DebuggerDisplay("Length={Length}, Direction={Direction}, Start=({Start}), End=({End})")]
    [DataContract(Name = "RouteSegment", Namespace = "")]
    public class RouteSegment : IRouteSegment
    {
        public RouteSegment()
        {
            // Default points keep Start and End non-null so the derived properties can read their
            // positions.
            Start = new RoutePoint();
            End = new RoutePoint();
        }

        public RouteSegment(Vector3 startPos, Vector3 endPos) : this()
        {
            // Both endpoints get the unit vector from start to end. For example, (0,0,0) to
            // (3,4,0) gives direction (0.6, 0.8, 0).
            var d = Vector3.Subtract(endPos, startPos);
            d = Vector3.Normalize(d);

            Start = new RoutePoint(startPos, d); // Second element could be confusing here, and probably is redundant.
            End = new RoutePoint(endPos, d);
        }

        public RouteSegment(RoutePoint start, RoutePoint end) : this()
        {
            Start = start;
            End = end;
        }

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Start")]
        public RoutePoint Start { get; set; }
        [IgnoreDataMember]
        IRoutePoint IRouteSegment.Start => Start;

        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "End")]
        public RoutePoint End { get; set; }
        [IgnoreDataMember]
        IRoutePoint IRouteSegment.End => End;

        [IgnoreDataMember]
        public Vector3 Direction => Vector3.Normalize(Vector3.Subtract(End.Position, Start.Position));

        /// <summary>
        /// The Euclidean distance between the two positions; the example above gives 5.
        /// </summary>
        [IgnoreDataMember]
        public double Length => Vector3.Subtract(End.Position, Start.Position).Length;
    }
}
