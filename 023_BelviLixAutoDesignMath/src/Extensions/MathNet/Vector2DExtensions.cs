/*
 * Compares MathNet 2D vectors by checking the length of their difference against zero within a
 * tolerance. It also lifts a vector into a Double3 with a chosen Z.
 */
using BelviLix.AutoDesign.Math.Models;
using MathNet.Numerics;
using MathNet.Spatial.Euclidean;

namespace BelviLix.AutoDesign.Math.Extensions.MathNet
{
	public static class Vector2DExtensions
	{
		public static bool IsAlmostEqual(this Vector2D vector, Vector2D other, double tolerance = 1.0E-06)
		{
			return Precision.AlmostEqual((vector - other).Length, 0.0, tolerance);
		}

		public static Double3 ToDouble3(this Vector2D v, double z = 0)
		{
			return new Double3(v.X, v.Y, z);
		}
	}
}
