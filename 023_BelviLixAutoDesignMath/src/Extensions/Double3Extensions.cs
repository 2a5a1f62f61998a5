/*
 * Provides vector arithmetic and conversions for three-component double vectors, each offered for
 * both the concrete Double3 and the IDouble3 interface. Every method reads only X, Y and Z and
 * returns a new value without changing its arguments, and the IDouble3 overloads still build a
 * Double3. Length and DistanceTo on Double3 delegate to their IDouble3 versions through a cast,
 * and UnitVector combines Length with Divide. When the argument is a Double3, the compiler picks
 * the Double3 overload, so callers keep the concrete return type.
 */
using System;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;

namespace BelviLix.AutoDesign.Math.Extensions
{
	public static class Double3Extensions
	{
		public static Double3 Add(this Double3 vector, Double3 other)
		{
			return new Double3(vector.X + other.X, vector.Y + other.Y, vector.Z + other.Z);
		}

		public static IDouble3 Add(this IDouble3 vector, IDouble3 other)
		{
			return new Double3(vector.X + other.X, vector.Y + other.Y, vector.Z + other.Z);
		}

		public static Double3 Subtract(this Double3 vector, Double3 other)
		{
			return new Double3(vector.X - other.X, vector.Y - other.Y, vector.Z - other.Z);
		}

		public static IDouble3 Subtract(this IDouble3 vector, IDouble3 other)
		{
			return new Double3(vector.X - other.X, vector.Y - other.Y, vector.Z - other.Z);
		}

		public static double Length(this Double3 vector)
		{
			return ((IDouble3)vector).Length();
		}

		public static double Length(this IDouble3 vector)
		{
			return System.Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y + vector.Z * vector.Z);
		}

		public static Double3 Multiply(this Double3 vector, double scalar)
		{
			return new Double3(vector.X * scalar, vector.Y * scalar, vector.Z * scalar);
		}

		public static IDouble3 Multiply(this IDouble3 vector, double scalar)
		{
			return new Double3(vector.X * scalar, vector.Y * scalar, vector.Z * scalar);
		}

		public static Double3 Divide(this Double3 vector, double scalar)
		{
			// Division by zero follows double rules: a nonzero component becomes an infinity and a
			// zero component becomes NaN.
			return new Double3(vector.X / scalar, vector.Y / scalar, vector.Z / scalar);
		}

		public static IDouble3 Divide(this IDouble3 vector, double scalar)
		{
			return new Double3(vector.X / scalar, vector.Y / scalar, vector.Z / scalar);
		}

		/// <summary>
		/// A zero-length vector divides zero by zero, so every component of the result is NaN.
		/// </summary>
		public static Double3 UnitVector(this Double3 vector)
		{
			return vector.Divide(vector.Length());
		}

		public static IDouble3 UnitVector(this IDouble3 vector)
		{
			return vector.Divide(vector.Length());
		}

		public static Double2 To2D(this Double3 vector)
		{
			return new Double2(vector.X, vector.Y);
		}

		public static IDouble2 To2D(this IDouble3 vector)
		{
			return new Double2(vector.X, vector.Y);
		}

		public static Point2D ToPoint2D(this IDouble3 vector)
		{
			return new Point2D(vector.X, vector.Y);
		}

		public static Double3 ToDouble3(this IDouble3 vector)
		{
			return new Double3(vector.X, vector.Y, vector.Z);
		}

		public static double DistanceTo(this Double3 value1, Double3 value2)
		{
			return ((IDouble3)value1).DistanceTo(value2);
		}

		/// <summary>
		/// For (0,0,0) and (1,2,2), the differences square to 1, 4 and 4, giving a distance of 3.
		/// </summary>
		public static double DistanceTo(this IDouble3 value1, IDouble3 value2)
		{
			double dx = value1.X - value2.X;
			double dy = value1.Y - value2.Y;
			double dz = value1.Z - value2.Z;

			return System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}
	}
}
