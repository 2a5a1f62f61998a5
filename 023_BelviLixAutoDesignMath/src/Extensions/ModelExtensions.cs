/*
 * Converts, inside this assembly, between the library's vector and matrix models and MathNet dense
 * types, and between integer and double vectors. The integer and double conversions know only the
 * 2- and 3-component concrete types and throw IndexOutOfRangeException for any other dimension
 * count.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Numerics.LinearAlgebra.Double;
using System;
using Matrix = BelviLix.AutoDesign.Math.Models.Matrix;

namespace BelviLix.AutoDesign.Math.Extensions
{
	internal static class ModelExtensions
	{
		#region MathNet

		public static DenseVector ToDenseVector(this IVector<double> vector)
		{
			return new DenseVector(vector.ToArray());
		}

		public static IVector<double> ToDouble(this IVector<int> vector)
		{
			switch (vector.Dimensions)
			{
				case 2:
					return new Double2(vector[0], vector[1]);

				case 3:
					return new Double3(vector[0], vector[1], vector[2]);

				default:
					throw new IndexOutOfRangeException("No concrete class defined with the same amount of dimensions.");
			}
		}

		public static IVector<int> ToInt(this IVector<double> vector)
		{
			switch (vector.Dimensions)
			{
				case 2:
					// The casts truncate toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
					return new Int2((int)vector[0], (int)vector[1]);

				case 3:
					return new Int3((int)vector[0], (int)vector[1], (int)vector[2]);

				default:
					throw new IndexOutOfRangeException("No concrete class defined with the same amount of dimensions.");
			}
		}

		public static DenseMatrix ToColumnDenseMatrix(this IVector<double> vector)
		{
			// The whole array is passed as the single params element, so the values form one
			// column and an n-component vector becomes an n-by-1 matrix. ToRowDenseMatrix gives
			// 1-by-n in the same way.
			return global::MathNet.Numerics.LinearAlgebra.Double.DenseMatrix.Build.DenseOfColumnArrays(vector.ToArray()) as DenseMatrix;
		}

		public static DenseMatrix ToRowDenseMatrix(this IVector<double> vector)
		{
			return global::MathNet.Numerics.LinearAlgebra.Double.DenseMatrix.Build.DenseOfRowArrays(vector.ToArray()) as DenseMatrix;
		}

		public static Matrix ToMatix(this DenseMatrix matrix)
		{
			return new Matrix(matrix.Storage.AsArray());
		}

		public static DenseMatrix ToDenseMatrix(this Matrix matrix)
		{
			return global::MathNet.Numerics.LinearAlgebra.Double.DenseMatrix.Build.DenseOfArray(matrix.ToArray2()) as DenseMatrix;
		}

		#endregion
	}
}
