/*
 * Mutable three-component double vector struct for geometry: Negate, Multiply, Normalize, the two
 * rotations and similar methods change the instance in place, while the static helpers and
 * operators work on by-value copies and return new values. Equality is approximate, with an
 * absolute per-component tolerance of 1e-07, and ==, != and the Vector3 and object Equals
 * overloads all use it. Rotation, projection, distance and angle are built from DotProduct and
 * Norm.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BelviLix.AutoDesign.Math.Models
{
  [DebuggerDisplay("X={X}, Y={Y}, Z={Z}")]
  public struct Vector3 : IEquatable<Vector3>, IVector3<double>, IEnumerable<double>
  {
    public double X;
    public double Y;
    public double Z;
    double IVector3<double>.X { get { return X; } set { X = value; } }
    double IVector3<double>.Y { get { return Y; } set { Y = value; } }
    double IVector3<double>.Z { get { return Z; } set { Z = value; } }
    public Type Type => typeof(double);
    public double[] ToArray() => new[] { X, Y, Z };

    public bool Equals(IVector<double> other)
    {
      return (other.Dimensions == 3 && System.Math.Abs(X - other[0]) < 1e-07 && System.Math.Abs(Y - other[1]) < 1e-07 && System.Math.Abs(Z - other[2]) < 1e-07);
    }

    /// <summary>
    /// Only indices 0, 1 and 2 map to components; any other index reads as NaN, and a write to it
    /// is ignored rather than throwing.
    /// </summary>
    public double this [int index]
    {
      get
      {
        switch (index)
        {
          case 0: return X;
          case 1: return Y;
          case 2: return Z;
          default: return double.NaN;
        }
      }
      set
      {
        switch (index)
        {
          case 0:
            X = value;
            break;
          case 1:
            Y = value;
            break;
          case 2:
            Z = value;
            break;
          default: break;
        }
      }
    }

    public int Dimensions => 3;

    public IEnumerator<double> GetEnumerator()
    {
      yield return X;
      yield return Y;
      yield return Z;
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public Vector3(double x, double y, double z)
    {
      X = x;
      Y = y;
      Z = z;
    }

    public void Negate()
    {
      X = -X;
      Y = -Y;
      Z = -Z;
    }

    public void Multiply(double scalar)
    {
      X *= scalar;
      Y *= scalar;
      Z *= scalar;
    }

    public void Add(Vector3 a)
    {
      X += a.X;
      Y += a.Y;
      Z += a.Z;
    }

    public void Substract(Vector3 a)
    {
      X -= a.X;
      Y -= a.Y;
      Z -= a.Z;
    }

    /// <summary>
    /// A zero-length vector is left unchanged instead of dividing by zero; otherwise (3, 4, 0)
    /// becomes (0.6, 0.8, 0).
    /// </summary>
    public void Normalize()
    {
      var length = this.Norm();

      if (length > 0.0)
      {
        var invL = 1.0 / length;

        X *= invL;
        Y *= invL;
        Z *= invL;
      }
    }

    public void Scale(Vector3 a)
    {
      X *= a.X;
      Y *= a.Y;
      Z *= a.Z;
    }

    /// <summary>
    /// Builds the axis-angle rotation matrix row by row and rotates this vector by it; the axis
    /// must be unit length for the result to be a pure rotation. Example: rotating (1, 0, 0) by π/2
    /// about (0, 0, 1) gives ca = 0, sa = 1, rows (0, -1, 0), (1, 0, 0), (0, 0, 1), and so (0, 1,
    /// 0).
    /// </summary>
    public void RotateAngleAxis(double angleRadians, Vector3 unitAxis)
    {
      var u = unitAxis.X;
      var v = unitAxis.Y;
      var w = unitAxis.Z;
      var ca = System.Math.Cos(angleRadians);
      var sa = System.Math.Sin(angleRadians);

      Vector3 row0 = new Vector3(ca + u * u * (1.0 - ca), u * v * (1.0 - ca) - w * sa, u * w * (1.0 - ca) + v * sa);
      Vector3 row1 = new Vector3(v * u * (1.0 - ca) + w * sa, ca + v * v * (1.0 - ca), v * w * (1.0 - ca) - u * sa);
      Vector3 row2 = new Vector3(w * u * (1.0 - ca) - v * sa, w * v * (1.0 - ca) + u * sa, ca + w * w * (1.0 - ca));

      // All three dot products go into locals before any field is written, since writing X first
      // would corrupt the inputs to the Y and Z products.
      double x = this.DotProduct(row0);
      double y = this.DotProduct(row1);
      double z = this.DotProduct(row2);

      X = x;
      Y = y;
      Z = z;
    }

    public void RotateRotationMatrix(RotationMatrix3 matrix)
    {
      double x = this.DotProduct(matrix.row0);
      double y = this.DotProduct(matrix.row1);
      double z = this.DotProduct(matrix.row2);

      X = x;
      Y = y;
      Z = z;
    }

    public void Translate(Vector3 a)
    {
      X += a.X;
      Y += a.Y;
      Z += a.Z;
    }

    public static void AdditionInplace(in Vector3 a, in Vector3 b, ref Vector3 c)
    {
      c.X = a.X + b.X;
      c.Y = a.Y + b.Y;
      c.Z = a.Z + b.Z;
    }

    /// <summary>
    /// a is a copy, so mutating it with Add leaves the caller's vector unchanged; the same holds
    /// for the other static helpers and operators.
    /// </summary>
    public static Vector3 Addition(Vector3 a, Vector3 b)
    {
      a.Add(b);
      return a;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b)
    {
      a.Add(b);
      return a;
    }

    public static Vector3 Substraction(Vector3 a, Vector3 b)
    {
      a.Substract(b);
      return a;
    }

    public static Vector3 operator -(Vector3 a, Vector3 b)
    {
      a.Substract(b);
      return a;
    }

    public static Vector3 Multiplication(Vector3 a, double b)
    {
      a.Multiply(b);
      return a;
    }

    public static Vector3 operator *(Vector3 a, double scalar)
    {
      a.Multiply(scalar);
      return a;
    }

    public double DotProduct(Vector3 a)
    {
      return X * a.X + Y * a.Y + Z * a.Z;
    }

    public static double DotProduct(Vector3 a, Vector3 b) => a.DotProduct(b);

    public Vector3 CrossProduct(Vector3 a)
    {
      // Example: (1, 0, 0) × (0, 1, 0) gives (0, 0, 1); swapping the operands flips the sign.
      return new Vector3(Y * a.Z - Z * a.Y, -(X * a.Z - Z * a.X), X * a.Y - Y * a.X);
    }

    public static Vector3 CrossProduct(Vector3 a, Vector3 b) => a.CrossProduct(b);

    public double Norm()
    {
      return System.Math.Sqrt(X * X + Y * Y + Z * Z);
    }

    public static double Norm(Vector3 a) => a.Norm();

    /// <summary>
    /// Scales b by (a·b)/(b·b); for a = (2, 3, 0) and b = (1, 0, 0) this gives (2, 0, 0). A zero b
    /// yields 0/0 and NaN components.
    /// </summary>
    public static Vector3 ProjectAonB(Vector3 a, Vector3 b)
    {
      return b * (a.DotProduct(b) / b.DotProduct(b));
    }

    public double DistanceTo(Vector3 a)
    {
      return (a - this).Norm();
    }
    public double AngleTo(Vector3 a)
    {
      // The dot product is clamped to [-1, 1] so rounding never sends Acos outside its domain; it
      // is not divided by the norms, so the result is the angle between the vectors only when both
      // have unit length.
      return System.Math.Acos(System.Math.Min(System.Math.Max(this.DotProduct(a), -1.0), 1.0));
    }

    public bool Equals(Vector3 other)
    {
      return ApproximatelyEquals(other, 1e-07);
    }

    public static bool Equality(Vector3 a, Vector3 b)
    {
      return a.Equals(b);
    }

    public static bool operator ==(Vector3 a, Vector3 b)
    {
      return Equality(a, b);
    }

    public static bool operator !=(Vector3 a, Vector3 b)
    {
      return !Equality(a, b);
    }

    public override bool Equals(object obj)
    {
      return obj is Vector3 && Equals((Vector3)obj);
    }

    public override int GetHashCode()
    {
      return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
    }

    public override string ToString()
    {
      return string.Format("{0:F5},{1:F5},{2:F5}", X, Y, Z);
    }

    public bool ApproximatelyEquals(Vector3 other, double tolerance = 1e-07)
    {
      if (System.Math.Abs(X - other.X) < tolerance && System.Math.Abs(Y - other.Y) < tolerance && System.Math.Abs(Z - other.Z) < tolerance)
        return true;

      return false;
    }

    /// <summary>
    /// Compares |a·b| against |a|·|b|, so same and opposite directions both count; with a positive
    /// tolerance a zero vector on either side counts as parallel because both terms are 0.
    /// </summary>
    public bool IsParallel(Vector3 v3, double tolerance = 1e-07)
    {
      double dotP = this.DotProduct(v3);
      double mag = this.Norm();
      double magV3 = v3.Norm();

      if (System.Math.Abs(System.Math.Abs(dotP) - mag * magV3) < tolerance)
      {
        return true;
      }

      return false;
    }
  }

}
