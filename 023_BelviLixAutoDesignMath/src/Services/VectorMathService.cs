using System;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Factories;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Interfaces.Services;
using MathNet.Numerics.LinearAlgebra.Double;

namespace BelviLix.AutoDesign.Math.Services
{
    /// <summary>
    ///     Vector Math logic.
    /// </summary>
    public class VectorMathService : IVectorMathService
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="VectorMathService" /> class.
        /// </summary>
        /// <param name="modelFactory">The model factory.</param>
        public VectorMathService(IModelFactory modelFactory)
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
        ///     Sums the specified vectors.
        /// </summary>
        /// <param name="vectors">The vectors to sum.</param>
        /// <returns>The sum of the given vectors.</returns>
        /// <exception cref="ArgumentNullException">vectors</exception>
        public IVector<double> Sum(params IVector<double>[] vectors)
        {
            if (vectors == null || vectors.Length == 0)
            {
                throw new ArgumentNullException(nameof(vectors), "Sum requires at least 1 vector.");
            }

            // The running total starts as a zero vector sized from the first input.
            DenseVector result = new(vectors[0].Dimensions);
            foreach (IVector<double> vector in vectors)
            {
                // Mismatched dimensions are left to the DenseVector addition to reject.
                result += vector.ToDenseVector();
            }

            return ModelFactory.GetVector(result.Values);
        }

        /// <summary>
        ///     Sums the specified vectors.
        /// </summary>
        /// <param name="vectors">The vectors to sum.</param>
        /// <returns>The sum of the given vectors.</returns>
        /// <exception cref="ArgumentNullException">vectors</exception>
        public IVector<int> Sum(params IVector<int>[] vectors)
        {
            if (vectors == null || vectors.Length == 0)
            {
                throw new ArgumentNullException(nameof(vectors), "Sum requires at least 1 vector.");
            }

            int dimensions = vectors[0].Dimensions;
            IVector<int> result = ModelFactory.GetVector<int>(dimensions);
            foreach (IVector<int> vector in vectors)
            {
                // Every input is checked against the first vector's size before it is added.
                if (result.Dimensions != vector.Dimensions)
                {
                    throw new ArgumentException("Vectors are not all same length!");
                }

                for (int i = 0; i < result.Dimensions; i++)
                {
                    // Integer addition is unchecked here, so large sums wrap around.
                    result[i] += vector[i];
                }
            }

            return result;
        }

        /// <summary>
        ///     Subtracts the specified vectors.
        /// </summary>
        /// <param name="vector">The first vector.</param>
        /// <param name="others">The others.</param>
        /// <returns>The subtraction of the given vectors.</returns>
        /// <exception cref="ArgumentNullException">others</exception>
        public IVector<double> Subtract(IVector<double> vector, params IVector<double>[] others)
        {
            // The first vector may be null; then subtraction starts from zero, e.g. Subtract(null,
            // a) returns -a.
            if (others == null || others.Length == 0)
            {
                throw new ArgumentNullException(nameof(others), "Subtraction requires at least 2 vectors.");
            }

            // Without a first vector the result is sized from the first of the others.
            DenseVector result = vector != null ? vector.ToDenseVector() : new DenseVector(others[0].Dimensions);
            foreach (IVector<double> other in others)
            {
                result -= other.ToDenseVector();
            }

            return ModelFactory.GetVector(result.Values);
        }

        /// <summary>
        ///     Subtracts the specified vectors.
        /// </summary>
        /// <param name="vector">The first vector.</param>
        /// <param name="others">The others.</param>
        /// <returns>The subtraction of the given vectors.</returns>
        /// <exception cref="ArgumentNullException">others</exception>
        public IVector<int> Subtract(IVector<int> vector, params IVector<int>[] others)
        {
            if (others == null || others.Length == 0)
            {
                throw new ArgumentNullException(nameof(others), "Subtraction requires at least 2 vectors.");
            }

            // The result size comes from others[0], and the first vector must match it.
            int dimensions = others[0].Dimensions;
            IVector<int> result = ModelFactory.GetVector<int>(dimensions);
            if (vector != null)
            {
                if (vector.Dimensions != dimensions)
                {
                    throw new ArgumentException("Vectors are not all same length!");
                }

                // Values are copied into a fresh result so the caller's vector is not changed.
                for (int i = 0; i < dimensions; i++)
                {
                    result[i] = vector[i];
                }
            }

            foreach (IVector<int> other in others)
            {
                if (result.Dimensions != other.Dimensions)
                {
                    throw new ArgumentException("Vectors are not all same length!");
                }

                for (int i = 0; i < result.Dimensions; i++)
                {
                    result[i] -= other[i];
                }
            }

            return result;
        }

        /// <summary>
        ///     Multiplies the specified vector by the given scalar.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <param name="scalar">The multiplier.</param>
        /// <exception cref="ArgumentNullException">vector</exception>
        public IVector<double> Multiply(IVector<double> vector, double scalar)
        {
            if (vector == null)
            {
                throw new ArgumentNullException(nameof(vector));
            }

            // The product is built as a new dense vector, then rewrapped through the factory.
            DenseVector result = vector.ToDenseVector() * scalar;
            return ModelFactory.GetVector(result.Values);
        }

        /// <summary>
        ///     Divides the specified vector with a scalar.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <param name="scalar">The divider.</param>
        /// <exception cref="ArgumentNullException">vector</exception>
        /// <exception cref="ArgumentException">Cannot divide with zero!;scalar</exception>
        public IVector<double> Divide(IVector<double> vector, double scalar)
        {
            if (vector == null)
            {
                throw new ArgumentNullException(nameof(vector));
            }

            // Only an exact zero is rejected; other divisors go straight to the division.
            if (scalar == 0)
            {
                throw new ArgumentException("Cannot divide with zero!", nameof(scalar));
            }

            DenseVector result = vector.ToDenseVector() / scalar;
            return ModelFactory.GetVector(result.Values);
        }

        /// <summary>
        ///     Returns the dot product of the specified vectors.
        /// </summary>
        /// <param name="vectorA">The first vector A.</param>
        /// <param name="vectorB">The vector B to product with.</param>
        /// <returns>The product of the given vectors.</returns>
        /// <exception cref="ArgumentNullException">
        ///     vectorA
        ///     or
        ///     vectorB
        /// </exception>
        public double DotProduct(IVector<double> vectorA, IVector<double> vectorB)
        {
            if (vectorA == null)
            {
                throw new ArgumentNullException(nameof(vectorA));
            }

            if (vectorB == null)
            {
                throw new ArgumentNullException(nameof(vectorB));
            }

            DenseVector denseA = vectorA.ToDenseVector();
            DenseVector denseB = vectorB.ToDenseVector();
            return denseA.DotProduct(denseB);
        }

        /// <summary>
        ///     Returns the normalized vector using the p-norm value of 2.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns>The normalized vector.</returns>
        public IVector<double> Normalize(IVector<double> vector)
        {
            // p = 2 is the Euclidean norm, so the result has unit length, e.g. (3,4) becomes
            // (0.6,0.8).
            return Normalize(vector, 2);
        }

        /// <summary>
        ///     Returns the normal vector.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <param name="p">The p value of the norm to use.</param>
        /// <exception cref="ArgumentNullException">vector</exception>
        public IVector<double> Normalize(IVector<double> vector, double p)
        {
            if (vector == null)
            {
                throw new ArgumentNullException(nameof(vector));
            }

            // The norm's p is passed through unchanged; p = 1 scales so absolute values sum to 1.
            return ModelFactory.GetVector(vector.ToDenseVector()
                .Normalize(p)
                .Storage.AsArray());
        }

        /// <summary>
        ///     Returns the normal vector.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <exception cref="ArgumentNullException">vector</exception>
        public IVector<double> Normalize(IVector<int> vector)
        {
            // Integer input is converted to doubles first because a unit vector needs fractions.
            return Normalize(vector.ToDouble());
        }

        /// <summary>
        ///     Returns the length of the vector.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <exception cref="ArgumentNullException">vector</exception>
        public double Length(IVector<double> vector)
        {
            if (vector == null)
            {
                throw new ArgumentNullException(nameof(vector));
            }

            // The Euclidean length, e.g. (3,4) gives 5.
            DenseVector result = vector.ToDenseVector();
            return result.L2Norm();
        }
    }
}
