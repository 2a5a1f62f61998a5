using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Math.Interfaces.Models
{
  /// <summary>
  /// A vector of two or more components of type T, indexed from 0.
  /// </summary>
  public interface IVector<T> : IEnumerable<T>
  {
    T this[int index] { get; set; }

    Type Type { get; }

    int Dimensions { get; }

    T[] ToArray();

    bool Equals(IVector<T> other);
  }
}
