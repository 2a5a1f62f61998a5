/*
 * Provides vector arithmetic, conversions and perpendiculars for two-component double vectors,
 * mostly as paired Double2 and IDouble2 overloads that return new values and only read their
 * arguments. The Double2 and IDouble2 ToPoint2D overloads both route through the IVector2<double>
 * version by casting. Two private helpers derive a line's slope from a direction and a constant
 * from a point and slope. They use zero and infinite slopes to mark horizontal and vertical lines.
 */
using System;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using MathNet.Spatial.Units;

namespace BelviLix.AutoDesign.Math.Extensions
{
	public static class Vector2Extensions
	{
		public static IDouble2 Add(this IDouble2 vector, IDouble2 other)
		{
			return new Double2(vector.X + other.X, vector.Y + other.Y);
		}

		public static Double2 Add(this Double2 vector, Double2 other)
		{
			return new Double2(vector.X + other.X, vector.Y + other.Y);
		}

		public static IDouble2 Subtract(this IDouble2 vector, IDouble2 other)
		{
			return new Double2(vector.X - other.X, vector.Y - other.Y);
		}

		public static Double2 Subtract(this Double2 vector, Double2 other)
		{
			return new Double2(vector.X - other.X, vector.Y - other.Y);
		}

		public static double Length(this IDouble2 vector)
		{
			return System.Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y);
		}

		public static double Length(this Double2 vector)
		{
			return ((IDouble2)vector).Length();
		}

		public static IDouble2 Multiply(this IDouble2 vector, double scalar)
		{
			return new Double2(vector.X * scalar, vector.Y * scalar);
		}

		public static Double2 Multiply(this Double2 vector, double scalar)
		{
			return new Double2(vector.X * scalar, vector.Y * scalar);
		}

		public static IDouble2 Divide(this IDouble2 vector, double scalar)
		{
			return new Double2(vector.X / scalar, vector.Y / scalar);
		}

		public static Double2 Divide(this Double2 vector, double scalar)
		{
			return new Double2(vector.X / scalar, vector.Y / scalar);
		}

		public static double DistanceTo(this Double2 vector, Double2 vector2)
		{
			// Subtracts vector from vector2, and the order does not affect the length: from (1,1)
			// to (4,5) the difference is (3,4) and the distance is 5.
			var v = vector2.Subtract(vector);
			return v.Length();
		}

		public static double DistanceTo(this IDouble2 vector, IDouble2 vector2)
		{
			var v = vector2.Subtract(vector);
			return v.Length();
		}

		public static IDouble2 UnitVector(this IDouble2 vector)
		{
			return vector.Divide(vector.Length());
		}

		public static Double2 UnitVector(this Double2 vector)
		{
			return vector.Divide(vector.Length());
		}

		public static Point2D ToPoint2D(this Double2 vector)
		{
			return ((IVector2<double>)vector).ToPoint2D();
		}

		public static Point2D ToPoint2D(this IDouble2 vector)
		{
			return ((IVector2<double>)vector).ToPoint2D();
		}

		public static Point2D ToPoint2D(this IVector2<double> vector)
		{
			return new Point2D(vector.X, vector.Y);
		}

		public static Double3 To3D(this Double2 vector, double z = 0)
		{
			return new Double3(vector.X, vector.Y, z);
		}

		public static double DotProduct(this IDouble2 vector1, IDouble2 vector2)
		{
			var xProduct = vector1.X * vector2.X;
			var yProduct = vector1.Y * vector2.Y;

			return xProduct + yProduct;
		}

		public static IDouble2 PerpendicularClockwise(this IDouble2 vector)
		{
			// Turns (x, y) into (y, -x), so (1,0) becomes (0,-1), a quarter turn clockwise when Y
			// points up.
			return new Double2(vector.Y, -vector.X);
		}

		public static Double2 PerpendicularClockwise(this Double2 vector)
		{
			return new Double2(vector.Y, -vector.X);
		}

		public static IDouble2 PerpendicularCounterClockwise(this IDouble2 vector)
		{
			return new Double2(-vector.Y, vector.X);
		}

		public static Double2 PerpendicularCounterClockwise(this Double2 vector)
		{
			return new Double2(-vector.Y, vector.X);
		}

		private static double GetConstant(Double2 point, double slope)
		{
			// Returns c for the line y = slope·x − c: the point (1,3) with slope 2 gives c = −1,
			// that is y = 2x + 1. A horizontal line returns its Y instead, and a vertical line
			// returns its X.
			if( slope == 0 )
			{
				return point.Y;
			}

			if( double.IsInfinity(slope) )
			{
				return point.X;
			}

			return slope * point.X - point.Y;
		}

		private static double GetSlope(Double2 dir)
		{
			// Only an exactly zero X counts as vertical, and then the sign of Y picks positive or
			// negative infinity. A zero direction gives slope 0, which GetConstant treats as
			// horizontal.
			if( dir.X != 0 )
			{
				return dir.Y / dir.X;
			}

			if( dir.Y == 0 )
			{
				return 0;
			}

			if( dir.Y > 0 )
			{
				return double.PositiveInfinity;
			}

			return double.NegativeInfinity;
		}
	}
}
