/*
 * Adds arithmetic for double components on top of the generic vector base: element-wise addition
 * and subtraction with another double vector or an integer vector, and multiplication or division
 * by a scalar. Every operator first takes ToArray of its operands to check for null and equal
 * length, then builds the result with Activator.CreateInstance on a runtime type, so concrete
 * subclasses need a public parameterless constructor and results keep the subclass type. Mixed
 * operators widen each integer component to double before combining.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;
using System;

namespace BelviLix.AutoDesign.Math.Models.Base
{
  public abstract class DoubleVector : Vector<double>, IDoubleVector
  {
    public DoubleVector(int dimensions) : base(dimensions) { }

    public static DoubleVector operator +(DoubleVector a, DoubleVector b)
    {
      double[] arr = a?.ToArray() ?? throw new ArgumentNullException("a");
      double[] arr2 = b?.ToArray() ?? throw new ArgumentNullException("a");

      var dim = arr.Length;
      if (dim != arr2.Length)
      {
        throw new ArgumentException(string.Format("Vectors are different sizes ({0} != {1})", dim, arr2.Length));
      }

      // The result is a new instance of a's concrete type, so neither operand changes and the sum
      // has the same runtime type as a.
      var vector = (DoubleVector)Activator.CreateInstance(a.GetType());
      for (int i = 0; i < dim; ++i)
        vector[i] = a[i] + b[i];

      return vector;
    }
    public static DoubleVector operator+ (DoubleVector a, IntVector b)
    {
      double[] arr = a?.ToArray() ?? throw new ArgumentNullException("a");
      int[] arr2 = b?.ToArray() ?? throw new ArgumentNullException("a");

      var dim = arr.Length;
      if (dim != arr2.Length)
      {
        throw new ArgumentException(string.Format("Vectors are different sizes ({0} != {1})", dim, arr2.Length));
      }

      var vector = (DoubleVector)Activator.CreateInstance(a.GetType());
      // b[i] is an int and is widened to double, so (1.5, 2.0) + (1, 2) gives (2.5, 4.0).
      for (int i = 0; i < dim; ++i)
        vector[i] = a[i] + b[i];

      return vector;
    }

    /// <summary>
    /// Addition commutes, so this order simply forwards to the DoubleVector-plus-IntVector operator
    /// with the operands swapped.
    /// </summary>
    public static DoubleVector operator+ (IntVector b, DoubleVector a)
    { 
      return (a + b);
    }

    public static DoubleVector operator -(DoubleVector a, DoubleVector b)
    {
      double[] arr = a?.ToArray() ?? throw new ArgumentNullException("a");
      double[] arr2 = b?.ToArray() ?? throw new ArgumentNullException("a");

      var dim = arr.Length;
      if (dim != arr2.Length)
      {
        throw new ArgumentException(string.Format("Vectors are different sizes ({0} != {1})", dim, arr2.Length));
      }

      var vector = (DoubleVector)Activator.CreateInstance(a.GetType());
      for (int i = 0; i < dim; ++i)
        vector[i] = a[i] - b[i];

      return vector;
    }

    public static DoubleVector operator -(DoubleVector a, IntVector b)
    {
      double[] arr = a?.ToArray() ?? throw new ArgumentNullException("a");
      int[] arr2 = b?.ToArray() ?? throw new ArgumentNullException("a");

      var dim = arr.Length;
      if (dim != arr2.Length)
      {
        throw new ArgumentException(string.Format("Vectors are different sizes ({0} != {1})", dim, arr2.Length));
      }

      var vector = (DoubleVector)Activator.CreateInstance(a.GetType());
      for (int i = 0; i < dim; ++i)
        vector[i] = a[i] - b[i];

      return vector;
    }

    public static DoubleVector operator -(IntVector a, DoubleVector b)
    {
      int[] arr = a?.ToArray() ?? throw new ArgumentNullException("a");
      double[] arr2 = b?.ToArray() ?? throw new ArgumentNullException("a");

      var dim = arr.Length;
      if (dim != arr2.Length)
      {
        throw new ArgumentException(string.Format("Vectors are different sizes ({0} != {1})", dim, arr2.Length));
      }

      // Here the integer vector is on the left, so the result takes b's runtime type, and each
      // element is a[i] - b[i]; for example (3, 4) - (0.5, 1.0) gives (2.5, 3.0).
      var vector = (DoubleVector)Activator.CreateInstance(b.GetType());
      for (int i = 0; i < dim; ++i)
        vector[i] = a[i] - b[i];

      return vector;
    }

    public static DoubleVector operator *(DoubleVector a, double scalar)
    {
      double[] arr = a?.ToArray() ?? throw new ArgumentNullException("a");

      var vector = (DoubleVector)Activator.CreateInstance(a.GetType());
      for (int i = 0; i < arr.Length; ++i)
        vector[i] = a[i] * scalar;

      return vector;
    }

    public static DoubleVector operator *(double scalar, DoubleVector a) => a * scalar;

    /// <summary>
    /// Division by zero follows IEEE rules: nonzero components become positive or negative infinity
    /// and zero components become NaN; no exception is thrown.
    /// </summary>
    public static DoubleVector operator /(DoubleVector a, double scalar)
    {
      double[] arr = a?.ToArray() ?? throw new ArgumentNullException("a");

      var vector = (DoubleVector)Activator.CreateInstance(a.GetType());
      for (int i = 0; i < arr.Length; ++i)
        vector[i] = a[i] / scalar;

      return vector;
    }
  }
}
