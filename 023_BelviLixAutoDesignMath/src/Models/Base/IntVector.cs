using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Extensions;
using System;

namespace BelviLix.AutoDesign.Math.Models.Base
{
  public abstract class IntVector : Vector<int>, IIntVector
  {
    public IntVector(int dimensions) : base(dimensions) { }

    /// <summary>
    /// The result is the double vector of the same dimensions as a.
    /// </summary>
    public static DoubleVector operator +(IntVector a, IntVector b)
    {
      int[] arr = a?.ToArray() ?? throw new ArgumentNullException("a");
      int[] arr2 = b?.ToArray() ?? throw new ArgumentNullException("a");

      var dim = arr.Length;
      if (dim != arr2.Length)
      {
        throw new ArgumentException(string.Format("Vectors are different sizes ({0} != {1})", dim, arr2.Length));
      }

      var vector = (DoubleVector)a.ToDouble();
      // The sum is computed in int and only then stored as a double, so (1, 2) + (3, 4) gives
      // (4.0, 6.0) in a vector of a's dimensions.
      for (int i = 0; i < dim; ++i)
        vector[i] = a[i] + b[i];

      return vector;
    }

    public static DoubleVector operator -(IntVector a, IntVector b)
    {
      int[] arr = a?.ToArray() ?? throw new ArgumentNullException("a");
      int[] arr2 = b?.ToArray() ?? throw new ArgumentNullException("a");

      var dim = arr.Length;
      if (dim != arr2.Length)
      {
        throw new ArgumentException(string.Format("Vectors are different sizes ({0} != {1})", dim, arr2.Length));
      }

      var vector = (DoubleVector)a.ToDouble();
      for (int i = 0; i < dim; ++i)
        vector[i] = a[i] - b[i];

      return vector;
    }
  }
}
