/*
 * Generic fixed-length vector base: stores components in a private array sized at construction,
 * exposes them through an indexer, enumeration and a copying ToArray, and defines value equality
 * and hashing over element type, length and components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Math.Models.Base
{
  public abstract class Vector<T> : IVector<T>
  {
    public Vector(int dimensions)
    {
      Type = typeof(T);
      // Lengths 0 and 1 are rejected, and the params constructor passes -1 for a null array so
      // null is rejected here too.
      if (dimensions <= 1)
        throw new ArgumentException(string.Format("Value ({0}) must be greater than 1.", dimensions), nameof(dimensions));
      Dimensions = dimensions;
      Values = new T[Dimensions];
    }

    public Vector(params T[] values) : this(values?.Length ?? -1)
    {
      for (int i = 0; i < Dimensions; ++i)
        Values[i] = values[i];
    }

    public T this[int index]
    {
      get => Values[index];
      set => Values[index] = value;
    }

    public Type Type { get; }

    public int Dimensions { get; }

    private T[] Values { get; }

    public override bool Equals(object obj)
    {
      return obj is IVector<T> vec && Equals(vec);
    }

    public T[] ToArray() => Values.ToArray();

    public bool Equals(IVector<T> other)
    {
      // Components are compared with the default equality comparer through enumeration, and
      // vectors with different element types never match even if their values look alike.
      return other != null &&
        this.Type == other.Type &&
        this.Dimensions == other.Dimensions &&
        Enumerable.SequenceEqual(this, other);
    }

    protected bool Equals(Vector<T> other) => Equals((IVector<T>)other);

    public override int GetHashCode()
    {
      unchecked
      {
        var hashCode = 17;
        hashCode = hashCode * 31 + Type.GetHashCode();
        hashCode = hashCode * 31 + Dimensions.GetHashCode();
        foreach (var value in Values)
          hashCode = hashCode * 31 + (value?.GetHashCode() ?? 0);
        return hashCode;
      }
    }

    /// <summary>
    /// When a is null the result is true only if b is also null; a non-null b is compared against
    /// null and gives false.
    /// </summary>
    public static bool operator ==(Vector<T> a, Vector<T> b) =>
        a is null ? b?.Equals(a) ?? true : a.Equals(b);

    public static bool operator !=(Vector<T> a, Vector<T> b) => !(a == b);

    public IEnumerator<T> GetEnumerator() => Values.AsEnumerable().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public override string ToString() => Values.ToVectorString();
  }
}
