/*
 * A point on a route holding a 3D position, a 3D direction and an optional 2D size, with value
 * equality over all three. It can be built from 3D vectors or lifted from 2D ones, and
 * ConnectionPoint builds on it.
 */
using System;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using System.Diagnostics;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Data.Result
{
    [DebuggerDisplay("Position={Position}, Direction={Direction}, Size={Size}")]
    [DataContract(Name = "RoutePoint", Namespace = "")]
    public class RoutePoint : IRoutePoint, IEquatable<IRoutePoint>
    {
        public RoutePoint()
        {
        }

        public RoutePoint(Vector3 position, Vector3 direction) : this()
        {
            Position = position;
            Direction = direction;
        }

        /// <summary>
        /// Lifts a 2D point into 3D: the offset becomes Z and the direction stays flat with Z set
        /// to 0. For example, location (2, 3) with offset 1.5 gives position (2, 3, 1.5).
        /// </summary>
        public RoutePoint(Vector2 location, Vector2 direction, double offset = 0): this()
        {
            Position = new Vector3(location.X, location.Y, offset);
            Direction = new Vector3(direction.X, direction.Y, 0);
        }

        [DataMember(EmitDefaultValue = true, IsRequired = true, Name = "Direction")]
        public Vector3 Direction { get; set; }
        [IgnoreDataMember]
        IVector3<double> IRoutePoint.Direction => Direction;

        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "Size")]
        public Vector2 Size { get; set; }
        [IgnoreDataMember]
        IVector2<double> IRoutePoint.Size => Size;

        [DataMember(EmitDefaultValue = true, IsRequired = true, Name = "Position")]
        public Vector3 Position { get; set; }
        [IgnoreDataMember]
        IVector3<double> IRoutePoint.Position => Position;

        #region Equality members
        public bool Equals(IRoutePoint other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Null returns false and the same reference returns true. Otherwise direction, size
            // and position must all compare equal, and this overload does not check the runtime
            // type.
            return Direction.Equals(other.Direction) && Size.Equals(other.Size) && Position.Equals(other.Position);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type. A RoutePoint and a ConnectionPoint with the same
            // vectors are unequal here, even though Equals(IRoutePoint) would compare only their
            // values.
            if (obj.GetType() != GetType()) return false;
            return Equals((IRoutePoint)obj);
        }

        public override int GetHashCode()
        {
            // Combines the same three fields Equals compares, multiplying by 397 before each XOR.
            // The unchecked block lets the multiplication wrap on overflow instead of throwing.
            unchecked
            {
                var hashCode = Direction.GetHashCode();
                hashCode = (hashCode * 397) ^ Size.GetHashCode();
                hashCode = (hashCode * 397) ^ Position.GetHashCode();
                return hashCode;
            }
        }
        #endregion
    }
}
