/*
 * Scales a Math.NET dense vector to unit Euclidean length, returning it as a DenseVector.
 */
using MathNet.Numerics.LinearAlgebra.Double;
using System;

namespace BelviLix.AutoDesign.Math.Extensions
{
  public static class DenseVectorExtensions
  {
    public static DenseVector Normalize(this DenseVector vector) => (DenseVector)vector.Normalize(2);
  }
}
