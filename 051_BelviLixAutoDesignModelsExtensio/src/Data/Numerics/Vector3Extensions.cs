/*
 * Arithmetic, length, unit vectors, distance and projection to 2D for 3D double vectors. Most
 * operations have an IVector3<double> overload and a Vector3 overload with the same arithmetic,
 * and the interface overload returns a new Vector3 typed as the interface. Each method returns a
 * new vector or a number and does not modify its arguments.
 */
using System;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;

namespace BelviLix.AutoDesign.Models.Extensions.Data.Numerics
{
    public static class Vector3Extensions
    {
        public static IVector3<double> Add(this IVector3<double> vector, IVector3<double> other)
        {
            return new Vector3(vector.X + other.X, vector.Y + other.Y, vector.Z + other.Z);
        }
        
        public static Vector3 Add(this Vector3 vector, Vector3 other)
        {
            return new Vector3(vector.X + other.X, vector.Y + other.Y, vector.Z + other.Z);
        }

        public static IVector3<double> Subtract(this IVector3<double> vector, IVector3<double> other)
        {
            return new Vector3(vector.X - other.X, vector.Y - other.Y, vector.Z - other.Z);
        }
        
        public static Vector3 Subtract(this Vector3 vector, Vector3 other)
        {
            return new Vector3(vector.X - other.X, vector.Y - other.Y, vector.Z - other.Z);
        }

        /// <summary>
        /// For example (1, 2, 2) has length 3.
        /// </summary>
        public static double Length(this IVector3<double> vector)
        {
            return System.Math.Sqrt((vector.X * vector.X) + (vector.Y * vector.Y) + (vector.Z * vector.Z));
        }

        public static IVector3<double> Multiply(this IVector3<double> vector, double scalar)
        {
            return new Vector3(vector.X * scalar, vector.Y * scalar, vector.Z * scalar);
        }
        
        public static Vector3 Multiply(this Vector3 vector, double scalar)
        {
            return new Vector3(vector.X * scalar, vector.Y * scalar, vector.Z * scalar);
        }

        /// <summary>
        /// Division by zero follows double rules, giving infinities or NaN components.
        /// </summary>
        public static IVector3<double> Divide(this IVector3<double> vector, double scalar)
        {
            return new Vector3(vector.X / scalar, vector.Y / scalar, vector.Z / scalar);
        }
        
        public static Vector3 Divide(this Vector3 vector, double scalar)
        {
            return new Vector3(vector.X / scalar, vector.Y / scalar, vector.Z / scalar);
        }

        public static IVector3<double> UnitVector(this IVector3<double> vector)
        {
            return vector.Divide(vector.Length());
        }

        /// <summary>
        /// The cast calls the Length extension above through the interface; a zero vector gives NaN
        /// components.
        /// </summary>
        public static Vector3 UnitVector(this Vector3 vector)
        {
            return vector.Divide(((IVector3<double>)vector).Length());
        }

        /// <summary>
        /// Projects onto the XY plane by dropping Z, e.g. (1, 2, 3) becomes (1, 2).
        /// </summary>
        public static IVector2<double> To2D(this IVector3<double> vector)
        {
            return new Vector2(vector.X, vector.Y);
        }

        public static Vector2 To2D(this Vector3 vector)
        {
            return new Vector2(vector.X, vector.Y);
        }

        /// <summary>
        /// Computes the length of the difference inline without building an intermediate vector;
        /// (0, 0, 0) to (1, 2, 2) gives 3.
        /// </summary>
        public static double Distance(this IVector3<double> value1, IVector3<double> value2)
        {
            var num1 = value1.X - value2.X;
            var num2 = value1.Y - value2.Y;
            var num3 = value1.Z - value2.Z;
            return System.Math.Sqrt(num1 * num1 + num2 * num2 + num3 * num3);
        }

        /// <summary>
        /// Gives the same result as To2D on the interface, but returns the concrete Vector2.
        /// </summary>
        public static Vector2 ToVector2(this IVector3<double> vector)
        {
            return new Vector2(vector.X, vector.Y);
        }
    }
}
