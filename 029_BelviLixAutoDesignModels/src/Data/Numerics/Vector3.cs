/*
 * A three-component double vector that serializes X, Y and Z as required data members and leaves
 * its derived values out of the contract. It can also be read as a sequence of three numbers: the
 * indexer, ToArray and the enumerator all keep the order X, Y, Z, and Equals relies on that order
 * when it compares with any IVector<double>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Models.Data.Numerics
{
    /// <summary>
    /// 3D double vector (a point or a direction), a value type.
    /// </summary>
    [DebuggerDisplay("{X}, {Y}, {Z}")]
    [DataContract(Namespace = "")]
    public struct Vector3 : IVector3<double>
    {
        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public double X { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public double Y { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public double Z { get; set; }

        [IgnoreDataMember]
        public double Length => System.Math.Sqrt(X * X + Y * Y + Z * Z);

        [IgnoreDataMember]
        public Type Type => typeof(double);

        [IgnoreDataMember]
        public int Dimensions => 3;

        [IgnoreDataMember]
        public double this[int index]
        {
            // Indices outside 0 to 2 throw IndexOutOfRangeException; for example, this[3] throws
            // rather than wrapping round to X.
            get => index switch { 0 => X, 1 => Y, 2 => Z, _ => throw new IndexOutOfRangeException() };
            set
            {
                switch (index)
                {
                    case 0: X = value; break;
                    case 1: Y = value; break;
                    case 2: Z = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public double[] ToArray() => new[] { X, Y, Z };

        /// <summary>
        /// Holds only for a non-null vector with exactly three dimensions whose components match in
        /// order under exact comparison; for example, (1, 2, 3) equals another (1, 2, 3) but not
        /// (1, 2, 3.0000001).
        /// </summary>
        public bool Equals(IVector<double> other) => other != null && other.Dimensions == 3 && this.SequenceEqual(other);

        /// <summary>
        /// Enumerates a fresh array taken from ToArray, so changing X, Y or Z during enumeration
        /// does not change the values yielded.
        /// </summary>
        public IEnumerator<double> GetEnumerator() => ((IEnumerable<double>)ToArray()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Returns the vector scaled to unit length; a zero vector gives NaN components.
        /// </summary>
        public static Vector3 Normalize(Vector3 v)
        {
            var length = v.Length;
            return new Vector3(v.X / length, v.Y / length, v.Z / length);
        }

        public static Vector3 Subtract(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => Subtract(a, b);

        public static Vector3 operator *(Vector3 a, double scalar) => new Vector3(a.X * scalar, a.Y * scalar, a.Z * scalar);

        /// <summary>
        /// The invariant culture keeps the decimal separator a dot whatever the current culture,
        /// for example "1.5, 2, -3".
        /// </summary>
        public override string ToString() => FormattableString.Invariant($"{X}, {Y}, {Z}");
    }
}
