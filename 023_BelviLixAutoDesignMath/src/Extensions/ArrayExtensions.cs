/*
 * Formats one- and two-dimensional arrays as bracketed text, slices 2D arrays into rows, columns
 * or a single row-major array, and turns a double array into a 2D point or a Double2 pair.
 * ToMatrixString builds on GetRow and ToVectorString, and ToOneDimension builds on GetRow, so all
 * row reads go through one copy loop. Each slicing call returns a new array and leaves the source
 * untouched.
 */
using System.Collections.Generic;
using System.Linq;
using MathNet.Spatial.Euclidean;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Math.Extensions
{
  public static class ArrayExtensions
  {
    private const string VALUESEPARATOR = ", ";
    private const string ROWSEPARATOR = "; \n";
    public static string ToVectorString<T>(this T[] array)
    {
      return $"[ {string.Join(VALUESEPARATOR, array)} ]";
    }

    /// <summary>
    /// Example: {{1,2},{3,4}} gives "[ 1, 2 ]; \n[ 3, 4 ]"; an array with zero rows gives an empty
    /// string.
    /// </summary>
    public static string ToMatrixString<T>(this T[,] array)
    {
      var rowCount = array.GetLength(0);

      IList<string> matrix = new List<string>();
      for (int i = 0; i < rowCount; i++)
      {
        matrix.Add(GetRow<T>(array, i).ToVectorString());
      }

      return string.Join(ROWSEPARATOR, matrix);
    }

    public static object[] GetRow(this object[,] array, int rowIndex) => GetRow<object>(array, rowIndex);

    public static T[] GetRow<T>(this T[,] array, int rowIndex)
    {
      var kols = array.GetLength(1);
      var result = new T[kols];
      for (var kolIdx = 0; kolIdx < kols; kolIdx++)
        result[kolIdx] = array[rowIndex, kolIdx];

      return result;
    }

    public static object[] GetColumn(this object[,] array, int columnIndex) => GetColumn<object>(array, columnIndex);

    public static T[] GetColumn<T>(this T[,] array, int columnIndex)
    {
      var rows = array.GetLength(0);
      var result = new T[rows];
      for (var rowIdx = 0; rowIdx < rows; rowIdx++)
        result[rowIdx] = array[rowIdx, columnIndex];

      return result;
    }

    /// <summary>
    /// Rows are laid end to end, row i starting at offset i × column count, so {{1,2},{3,4}}
    /// becomes [1, 2, 3, 4].
    /// </summary>
    public static T[] ToOneDimension<T>(this T[,] array)
    {
      var kols = array.GetLength(1);
      var rows = array.GetLength(0);
      var result = new T[kols * rows];
      for (var rowIdx = 0; rowIdx < rows; rowIdx++)
      {
        var row = array.GetRow<T>(rowIdx);
        System.Array.Copy(row, 0, result, rowIdx * kols, kols);
      }

      return result;

    }

    /// <summary>
    /// Only the first two items are read; any further items are ignored.
    /// </summary>
    public static Point2D ToPoint2D(this double[] ptArr)
    {
      if (ptArr != null && ptArr.Length < 2)
        throw new System.ArgumentException("Given array must contain at least two items", nameof(ptArr));
      else
        return new Point2D(ptArr[0], ptArr[1]);
    }

    public static Double2 ToDouble2(this double[] ptArr)
    {
      if (ptArr != null && ptArr.Length < 2)
        throw new System.ArgumentException("Given array must contain at least two items", nameof(ptArr));
      return new Double2(ptArr[0], ptArr[1]);
      }
  }
}
