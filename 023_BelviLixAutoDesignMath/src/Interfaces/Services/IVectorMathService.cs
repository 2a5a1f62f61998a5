/*
 * Declares vector arithmetic on IVector values: sums and differences across any number of vectors,
 * scaling by a scalar, dot product, length and normalization.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;
using System;

namespace BelviLix.AutoDesign.Math.Interfaces.Services;

public interface IVectorMathService
{
    IVector<double> Sum(params IVector<double>[] vectors);

    /// <summary>
    /// Integer vectors get only the sum and subtract overloads, while scaling, dot product,
    /// normalization and length take double vectors.
    /// </summary>
    IVector<int> Sum(params IVector<int>[] vectors);

    IVector<double> Subtract(IVector<double> vector, params IVector<double>[] other);

    IVector<int> Subtract(IVector<int> vector, params IVector<int>[] other);

    IVector<double> Multiply(IVector<double> vector, double scalar);

    IVector<double> Divide(IVector<double> vector, double scalar);

    double DotProduct(IVector<double> vectorA, IVector<double> vectorB);

    IVector<double> Normalize(IVector<double> vector);

    double Length(IVector<double> vector);
}
