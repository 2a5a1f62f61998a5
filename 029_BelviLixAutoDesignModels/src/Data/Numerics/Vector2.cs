using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Models.Data.Numerics
{
    /// <summary>
    /// 2D double vector (a point or a direction), a value type.
    /// </summary>
    [DebuggerDisplay("{X}, {Y}")]
    [DataContract(Namespace = "")]
    public struct Vector2 : IVector2<double>
    {
        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// A vector with both components set to the given value.
        /// </summary>
        public Vector2(double value) : this(value, value)
        {
        }

        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public double X { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public double Y { get; set; }

        [IgnoreDataMember]
        public double Length => System.Math.Sqrt(X * X + Y * Y);

        /// <summary>
        /// Returns this vector scaled to unit length; a zero vector gives NaN components.
        /// </summary>
        public Vector2 Normalize()
        {
            var length = Length;
            return new Vector2(X / length, Y / length);
        }

        public static Vector2 Normalize(Vector2 v) => v.Normalize();

        public static Vector2 Sum(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);

        public static Vector2 Subtract(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);

        public static Vector2 Multiply(Vector2 a, double scalar) => new Vector2(a.X * scalar, a.Y * scalar);

        public static Vector2 operator +(Vector2 a, Vector2 b) => Sum(a, b);

        public static Vector2 operator -(Vector2 a, Vector2 b) => Subtract(a, b);

        public static Vector2 operator -(Vector2 a) => new Vector2(-a.X, -a.Y);

        public static Vector2 operator *(Vector2 a, double scalar) => Multiply(a, scalar);

        public static Vector2 operator *(double scalar, Vector2 a) => Multiply(a, scalar);

        public static Vector2 operator /(Vector2 a, double scalar) => new Vector2(a.X / scalar, a.Y / scalar);

        /// <summary>
        /// Exact equality of both components; use IsAlmostEqual for a tolerance.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.X == b.X && a.Y == b.Y;

        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public override bool Equals(object obj) => obj is Vector2 other && this == other;

        public override int GetHashCode() => HashCode.Combine(X, Y);

        public override string ToString() => FormattableString.Invariant($"{X}, {Y}");
    }
}
