using System.Collections;
using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Enumerator;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Enumerator;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Math.Models
{
    /// <summary>
    ///     Rectangular 2-dimensional double value array
    /// </summary>
    /// <seealso cref="IMatrix" />
    /// <seealso cref="IEnumerable" />
    /// <seealso cref="IEnumerable{T}" />
    public class Matrix : IMatrix
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Matrix" /> class.
        /// </summary>
        /// <param name="rowCount">The row count.</param>
        /// <param name="columnCount">The column count.</param>
        public Matrix(int rowCount, int columnCount)
        {
            RowCount = rowCount;
            ColumnCount = columnCount;
            // Length is fixed when the matrix is built, because the dimensions never change.
            Length = RowCount * ColumnCount;
            Values = new double[RowCount, ColumnCount];
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Matrix" /> class with a copy of the given values.
        /// </summary>
        /// <param name="values">The values, first index is the row.</param>
        public Matrix(double[,] values) : this(values.GetLength(0), values.GetLength(1))
        {
            Values = (double[,]) values.Clone();
        }

        /// <summary>
        ///     Gets the number of rows in the Matrix.
        /// </summary>
        /// <value>
        ///     The number of rows in the Matrix.
        /// </value>
        public int RowCount { get; }

        /// <summary>
        ///     Gets the number of columns in the Matrix.
        /// </summary>
        /// <value>
        ///     The number of columns in the Matrix.
        /// </value>
        public int ColumnCount { get; }

        /// <summary>
        ///     Gets the total number of elements in the Matrix.
        /// </summary>
        /// <value>
        ///     The length.
        /// </value>
        public int Length { get; }

        /// <summary>
        ///     Gets or sets the values.
        /// </summary>
        /// <value>
        ///     The values.
        /// </value>
        protected double[,] Values { get; set; }

        /// <summary>
        ///     Returns a copy of the row from double array.
        /// </summary>
        /// <param name="index">The index of the row to copy.</param>
        /// <returns>The copied row.</returns>
        public double[] GetRow(int index)
        {
            return Values.GetRow(index);
        }

        /// <summary>
        ///     Returns a copy of the column from double array.
        /// </summary>
        /// <param name="index">The index of the column to copy.</param>
        /// <returns>The copied column.</returns>
        public double[] GetColumn(int index)
        {
            return Values.GetColumn(index);
        }

        /// <summary>
        ///     Gets or sets the element at the given index.
        /// </summary>
        /// <value>
        ///     The element at the given index.
        /// </value>
        /// <param name="index">The index. The indexing is row first.</param>
        /// <returns></returns>
        public double this[int index]
        {
            // Row-major flat index: with 3 columns, index 7 maps to row 2, column 1.
            get => Values[index / ColumnCount, index % ColumnCount];
            set => Values[index / ColumnCount, index % ColumnCount] = value;
        }

        /// <summary>
        ///     Gets or sets the <see cref="System.Double" /> with the specified row index.
        /// </summary>
        /// <value>
        ///     The <see cref="System.Double" />.
        /// </value>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <returns></returns>
        public double this[int rowIndex, int columnIndex]
        {
            get => Values[rowIndex, columnIndex];
            set => Values[rowIndex, columnIndex] = value;
        }

        /// <summary>
        ///     Returns an array.
        /// </summary>
        /// <returns>
        ///     An array.
        /// </returns>
        /// <inheritdoc />
        public double[] ToArray()
        {
            return Values.ToOneDimension();
        }

        /// <summary>
        ///     Returns an array2
        /// </summary>
        /// <returns>
        ///     An array2.
        /// </returns>
        /// <inheritdoc />
        public double[,] ToArray2()
        {
            // A copy is returned so callers cannot change the internal storage.
            return (double[,]) Values.Clone();
        }

        /// <summary>
        ///     Returns an value enumerator for the array.
        /// </summary>
        /// <param name="allowModifications">if set to <c>true</c> [allow modifications].</param>
        /// <returns>
        ///     Value enumerator for the array.
        /// </returns>
        /// <see cref="IArray2Enumerator{T}" />
        /// <see cref="IEnumerator{T}" />
        public IArray2Enumerator<double> GetEnumerator(bool allowModifications)
        {
            // Enumerators share the live array, so writes through a modifiable one change this
            // matrix.
            return new Array2Enumerator<double>(Values, allowModifications);
        }

        /// <summary>
        ///     Returns an value enumerator for the array without modifications.
        /// </summary>
        /// <returns>
        ///     Value enumerator for the array.
        /// </returns>
        /// <see cref="IArray2Enumerator{T}" />
        /// <see cref="IEnumerator{T}" />
        public IEnumerator<double> GetEnumerator()
        {
            // The plain enumerator is read-only.
            return GetEnumerator(false);
        }

        /// <summary>
        ///     Returns an value enumerator for the array without modifications.
        /// </summary>
        /// <returns>
        ///     Value enumerator for the array.
        /// </returns>
        /// <see cref="IArray2Enumerator{T}" />
        /// <see cref="IEnumerator{T}" />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        ///     Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        ///     A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return Values.ToMatrixString();
        }
    }
}
