using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Interfaces.Enumerator;

namespace BelviLix.AutoDesign.Math.Interfaces.Models
{
  /// <summary>
  /// Rectangular 2-dimensional double value array; the flat index is row first.
  /// </summary>
  public interface IMatrix : IEnumerable<double>
  {
    int RowCount { get; }

    int ColumnCount { get; }

    int Length { get; }

    double this[int index] { get; set; }

    double this[int rowIndex, int columnIndex] { get; set; }

    double[] GetRow(int index);

    double[] GetColumn(int index);

    double[] ToArray();

    double[,] ToArray2();

    IArray2Enumerator<double> GetEnumerator(bool allowModifications);
  }
}
