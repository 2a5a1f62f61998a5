/*
 * Provides helpers for MathNet 2D points: tolerance-based equality, conversion to Double2, Double3
 * and Vector3, translation by a vector, and two tests on point triples based on ranges and slopes.
 */
using BelviLix.AutoDesign.Math.Models;
using MathNet.Numerics;
using MathNet.Spatial.Euclidean;

namespace BelviLix.AutoDesign.Math.Extensions.MathNet
{
	public static class Point2DExtensions
	{
		public static bool IsAlmostEqual(this Point2D point, Point2D other, double tolerance = 1.0E-06)
		{
			return Precision.AlmostEqual((point - other).Length, 0.0, tolerance);
		}

		public static Double3 ToDouble3(this Point2D point, double z = 0)
		{
			return new Double3(point.X, point.Y, z);
		}

		public static Double2 ToDouble2(this Point2D point)
		{
			return new Double2(point.X, point.Y);
		}

		public static Point2D Move(this Point2D point, Vector2D dir)
		{
			var vec = point.ToVector2D( ).Add(dir);
			return new Point2D(vec.X, vec.Y);
		}

		public static Vector3 ToVector3(this Point2D point, double z = 0)
		{
			return new Vector3(point.X, point.Y, z);
		}

		public static bool isPointBetween(this Point2D point, Point2D point2, Point2D point3)
		{
			// Returns true when point lies strictly between the other two on X alone or on Y
			// alone, so (5,100) counts as between (0,0) and (10,0). Equal coordinates never count.
			if( (point2.X < point.X && point.X < point3.X) ||
				(point3.X < point.X && point.X < point2.X) ||
				(point2.Y < point.Y && point.Y < point3.Y) ||
				(point3.Y < point.Y && point.Y < point2.Y) )
			{
				return true;
			}

			return false;
		}

		private static double CalculateSlope(Point2D p1, Point2D p2)
		{
			if (System.Math.Abs(p2.X - p1.X) < 1e-9)
			{
				// Ligne verticale, pente infinie
				return double.PositiveInfinity;
			}
			return (p2.Y - p1.Y) / (p2.X - p1.X);
		}

		public static bool ArePointsFormingAngle(this Point2D p1, Point2D p2, Point2D p3, double tolerance = 1e-6)
		{
			double slope1 = CalculateSlope(p1, p2);
			double slope2 = CalculateSlope(p2, p3);

			// For (0,0), (1,1) and (2,0), the slopes 1 and -1 differ by 2, so an angle is
			// reported. Two vertical segments both give positive infinity, their difference is
			// NaN, and the comparison returns false.
			return (System.Math.Abs(slope1 - slope2) >= tolerance);
		}
	}
}
