/*
 * Creates the library's vector and matrix models behind the IModelFactory interface. The generic
 * GetVector overloads pick a concrete two- or three-component type from the element type's runtime
 * name and the length, and the params overload then copies the given values into it by index.
 */
using BelviLix.AutoDesign.Math.Interfaces.Factories;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using System;

namespace BelviLix.AutoDesign.Math.Factories
{
  public class DefaultModelFactory : IModelFactory
  {
    public IInt2 GetInt2() => new Int2();

    public IInt2 GetInt2(int x, int y) => new Int2(x, y);

    public IInt3 GetInt3() => new Int3();

    public IInt3 GetInt3(int x, int y, int z) => new Int3(x, y, z);

    public IVector<T> GetVector<T>(int length)
    {
      // The key joins the CLR type name and the length, so double with length 2 becomes "Double
      // 2"; any other type or length, such as float or 4, throws IndexOutOfRangeException.
      switch(typeof(T).Name + " " + length)
      {
        case "Double 2":
          return (IVector<T>)this.GetDouble2();
        case "Double 3":
          return (IVector<T>)this.GetDouble3();
        case "Int32 2":
          return (IVector<T>)this.GetInt2();
        case "Int32 3":
          return (IVector<T>)this.GetInt3();
        default:
          throw new IndexOutOfRangeException();
      }
    }

    public IVector<T> GetVector<T>(params T[] values)
    {
      if (values == null) throw new ArgumentNullException(nameof(values));

      var length = values.Length;
      var vector = this.GetVector<T>(length);
      for (int i = 0; i < length; ++i)
        vector[i] = values[i];

      return vector;

    }

    public IDouble2 GetDouble2() => new Double2();

    public IDouble2 GetDouble2(double x, double y) => new Double2(x,y);

    public IDouble3 GetDouble3() => new Double3();

    public IDouble3 GetDouble3(double x, double y, double z) => new Double3(x,y,z);

    public IMatrix GetMatrix(int rows, int columns) => new Matrix(rows, columns);

    public IMatrix GetMatrix(double[,] values) => new Matrix(values);
  }
}
