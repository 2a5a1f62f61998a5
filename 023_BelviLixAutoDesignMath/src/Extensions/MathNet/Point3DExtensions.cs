/*
 * Treats two MathNet 3D points as equal when the distance between them is within an absolute
 * tolerance, 1e-6 by default.
 */
using MathNet.Numerics;
using MathNet.Spatial.Euclidean;

namespace BelviLix.AutoDesign.Math.Extensions.MathNet
{
	public static class Point3DExtensions
	{
		public static bool IsAlmostEqual(this Point3D point, Point3D other, double tolerance = 1.0E-06)
		{
			return Precision.AlmostEqual((point - other).Length, 0.0, tolerance);
		}
	}
}
