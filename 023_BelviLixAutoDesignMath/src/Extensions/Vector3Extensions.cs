/*
 * Copies the X, Y and Z of any IVector3<double> into a new concrete Double3.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using MathNet.Spatial.Units;

namespace BelviLix.AutoDesign.Math.Extensions
{
	public static class Vector3Extensions
	{
		public static Double3 ToDouble3(this IVector3<double> v3)
		{
			return new Double3(v3.X, v3.Y, v3.Z);
		}
	}
}
