using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Math.Interfaces.Services;

/// <summary>
/// Matrix arithmetic contract kept internal to this assembly; every operation returns an IMatrix
/// result.
/// </summary>
internal interface IMatrixMathService
{
    IMatrix Sum(params IMatrix[] matrices);

    /// <summary>
    /// Subtracts each of the others from the first matrix in turn, so argument order matters.
    /// </summary>
    IMatrix Subtract(IMatrix matrix, params IMatrix[] others);

    IMatrix Multiply(IMatrix matrix, double scalar);

    IMatrix Divide(IMatrix matrix, double scalar);

    IMatrix Transpose(IMatrix matrix);

    /// <summary>
    /// Solves the linear system formed by the matrix against the given values vector.
    /// </summary>
    IMatrix Solve(IMatrix matrix, IVector<double> values);

    /// <summary>
    /// Calculates the inverse of a matrix.
    /// </summary>
    /// <param name="matrix">Matrix to be inverted.</param>
    /// <returns>Inverted Matrix.</returns>
    IMatrix Inverse(IMatrix matrix);

    /// <summary>
    /// Calculates the inverse of a matrix.
    /// Additionally returns the <paramref name="inverseIdentity"/>.
    /// </summary>
    /// <param name="matrix">matrix to be inverted</param>
    /// <param name="inverseIdentity">Inverse identity matrix.</param>
    IMatrix Inverse(IMatrix matrix, out IMatrix inverseIdentity);
}
