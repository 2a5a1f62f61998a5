using System;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Enumerator;
using BelviLix.AutoDesign.Math.Interfaces.Factories;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Interfaces.Services;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;

#pragma warning disable HAA0101
#pragma warning disable HAA0601
#pragma warning disable HAA0501 // Explicit new array type allocation
#pragma warning disable HAA0502 // Explicit new reference type allocation
#pragma warning disable HAA0505 // Initializer reference type allocation
#pragma warning disable HAA0506 // Boxing allocation.LINQ method on IEnumerable

namespace BelviLix.AutoDesign.Math.Services
{
    /// <summary>
    ///     Matrix math logic
    /// </summary>
    /// <seealso cref="BelviLix.AutoDesign.Math.Interfaces.Services.IMatrixMathService" />
    public class MatrixMathService : IMatrixMathService
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="MatrixMathService" /> class.
        /// </summary>
        /// <param name="modelFactory">The model factory.</param>
        public MatrixMathService(IModelFactory modelFactory)
        {
            ModelFactory = modelFactory;
        }

        /// <summary>
        ///     Gets the model factory.
        /// </summary>
        /// <value>
        ///     The model factory.
        /// </value>
        private IModelFactory ModelFactory { get; }

        /// <summary>
        ///     Sums with the specified matrices.
        /// </summary>
        /// <param name="matrices">The matrices.</param>
        /// <returns>The sum of the given matrices.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public IMatrix Sum(params IMatrix[] matrices)
        {
            if (matrices == null)
            {
                throw new ArgumentNullException(nameof(matrices));
            }

            // An empty params array is rejected as well as null, so a call with no arguments
            // throws.
            if (matrices.Length == 0)
            {
                throw new ArgumentNullException(nameof(matrices), "Sum requires at least 1 matrices.");
            }

            Matrix<double> result = Matrix<double>.Build.DenseOfArray(matrices[0].ToArray2());
            for (int i = 1; i < matrices.Length; i++)
            {
                result += Matrix<double>.Build.DenseOfArray(matrices[i].ToArray2());
            }

            return ModelFactory.GetMatrix(result.ToArray());
        }

        /// <summary>
        ///     Subtracts the specified matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="others">The others.</param>
        /// <returns>The subtraction of given the matrices.</returns>
        /// <exception cref="ArgumentNullException">
        ///     matrix
        ///     or
        ///     others
        /// </exception>
        public IMatrix Subtract(IMatrix matrix, params IMatrix[] others)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException(nameof(matrix));
            }

            // At least one matrix must follow the first one.
            if (others == null || others.Length == 0)
            {
                throw new ArgumentNullException(nameof(others), "Subtraction requires at least 2 matrices.");
            }

            Matrix<double> result = Matrix<double>.Build.DenseOfArray(matrix.ToArray2());
            foreach (IMatrix other in others)
            {
                result -= Matrix<double>.Build.DenseOfArray(other.ToArray2());
            }

            return ModelFactory.GetMatrix(result.ToArray());
        }

        /// <summary>
        ///     Multiplies the specified matrix by the given scalar.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="scalar">The multiplier.</param>
        /// <exception cref="ArgumentNullException">matrix</exception>
        public IMatrix Multiply(IMatrix matrix, double scalar)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException(nameof(matrix));
            }

            // The source array is cloned before wrapping so the in-place scaling below never
            // writes into the caller's matrix.
            var matrixClone = ModelFactory.GetMatrix(matrix.ToArray2());
            IArray2Enumerator<double> enumerator = matrixClone.GetEnumerator(true);
            while (enumerator.MoveNext())
            {
                // The enumerator was opened with modifications allowed, so assigning Current
                // writes back into the clone's storage.
                enumerator.Current *= scalar;
            }

            // A fresh matrix is always returned; the input keeps its values.
            return matrixClone;
        }

        /// <summary>
        ///     Divides the specified matrix with a scalar.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="scalar">The divider.</param>
        /// <exception cref="ArgumentNullException">matrix</exception>
        /// <exception cref="ArgumentException">Cannot divide with zero!;scalar</exception>
        public IMatrix Divide(IMatrix matrix, double scalar)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException(nameof(matrix));
            }

            // Only an exact zero is rejected; a tiny nonzero divisor passes and can yield
            // infinities.
            if (scalar == 0)
            {
                throw new ArgumentException("Cannot divide with zero!", nameof(scalar));
            }

            // Cloned first, as in Multiply, so the caller's matrix is left untouched.
            var matrixClone = ModelFactory.GetMatrix(matrix.ToArray2());
            IArray2Enumerator<double> enumerator = matrixClone.GetEnumerator(true);
            while (enumerator.MoveNext())
            {
                enumerator.Current /= scalar;
            }

            return matrixClone;
        }

        /// <summary>
        ///     Transposes the specified matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <returns>The transposed matrix.</returns>
        /// <exception cref="ArgumentNullException">matrix</exception>
        public IMatrix Transpose(IMatrix matrix)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException(nameof(matrix));
            }

            // The result has the dimensions swapped, e.g. a 2x3 input gives a 3x2 output.
            IMatrix transposedMatrix = ModelFactory.GetMatrix(matrix.ColumnCount, matrix.RowCount);
            IArray2Enumerator<double> enumerator = matrix.GetEnumerator(true);
            while (enumerator.MoveNext())
            {
                // Index0 is the row and Index1 the column of the source, so element (r, c) lands
                // at (c, r).
                transposedMatrix[enumerator.Index1, enumerator.Index0] = enumerator.Current;
            }

            return transposedMatrix;
        }

        /// <summary>
        ///     Solves the specified matrix.
        /// </summary>
        /// <param name="matrix">The matrix to solve.</param>
        /// <param name="values">The values.</param>
        /// <exception cref="ArgumentNullException">matrix</exception>
        public IMatrix Solve(IMatrix matrix, IVector<double> values)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException(nameof(matrix));
            }

            Matrix<double> denseMatrix = Matrix<double>.Build.DenseOfArray(matrix.ToArray2());
            Vector<double> solution = denseMatrix.Solve(values.ToDenseVector());
            return ModelFactory.GetMatrix(solution.ToColumnMatrix().ToArray());
        }

        /// <summary>
        ///     Returns the inverse of the specified matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        public IMatrix Inverse(IMatrix matrix)
        {
            return Inverse(matrix, out _);
        }

        /// <summary>
        ///     Returns the inverse of the specified matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="inverseIdentity">The identity of the inverse matrix.</param>
        public IMatrix Inverse(IMatrix matrix, out IMatrix inverseIdentity)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException(nameof(matrix));
            }

            // inverseIdentity is the inverse times the matrix, the identity up to rounding.
            Matrix<double> denseMatrix = Matrix<double>.Build.DenseOfArray(matrix.ToArray2());
            Matrix<double> inverse = denseMatrix.Inverse();
            inverseIdentity = ModelFactory.GetMatrix((inverse * denseMatrix).ToArray());
            return ModelFactory.GetMatrix(inverse.ToArray());
        }
    }
}
