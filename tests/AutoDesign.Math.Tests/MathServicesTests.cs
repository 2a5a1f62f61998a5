/*
 * Checks the math services and value types on small inputs whose results can be worked out by
 * hand. The vector and matrix services are built over a DefaultModelFactory, so their results come
 * back as concrete types such as Double3. The ray service reports whether two rays meet ahead of
 * both starts. The concrete vector, polyline and rigid-transform types are tested directly.
 * Floating-point results are compared to 12 decimal places, and the error cases pin down which
 * argument exception each service throws.
 */
using BelviLix.AutoDesign.Math.Factories;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Math.Models.Base;
using BelviLix.AutoDesign.Math.Services;
using MathNet.Spatial.Euclidean;
using Xunit;

namespace AutoDesign.Math.Tests;

public class VectorMathServiceTests
{
    /// <summary>
    /// The factory is what lets the service return concrete vector types, checked with IsType
    /// below.
    /// </summary>
    private readonly VectorMathService _service = new(new DefaultModelFactory());

    [Fact]
    public void Length_IsTheEuclideanNorm()
    {
        // sqrt(3² + 4²) = 5.
        Assert.Equal(5.0, _service.Length(new Double2(3, 4)), 12);
    }

    [Fact]
    public void SumSubtractDotAndNormalize_GiveConcreteVectors()
    {
        IVector<double> sum = _service.Sum(new Double3(1, 2, 3), new Double3(4, 5, 6));
        Assert.IsType<Double3>(sum);
        Assert.Equal(new[] { 5.0, 7.0, 9.0 }, sum.ToArray());

        // A null first operand is treated as zero: 0 − (4, 5) = (−4, −5).
        Assert.Equal(new[] { -4.0, -5.0 }, _service.Subtract(null, new Double2(4, 5)).ToArray());
        // 1·4 + 2·5 + 3·6 = 32.
        Assert.Equal(32.0, _service.DotProduct(new Double3(1, 2, 3), new Double3(4, 5, 6)));

        // (3, 4) has length 5, so the unit vector is (3/5, 4/5) = (0.6, 0.8).
        var unit = _service.Normalize(new Double2(3, 4));
        Assert.Equal(0.6, unit[0], 12);
        Assert.Equal(0.8, unit[1], 12);
    }

    [Fact]
    public void IntegerVectorsOfDifferentSizes_AndDivisionByZero_AreRejected()
    {
        // Mixing Int2 and Int3 throws ArgumentException, dividing by zero throws ArgumentException
        // instead of giving infinities, and an empty operand list throws ArgumentNullException.
        Assert.Throws<ArgumentException>(() => _service.Sum(new Int2(1, 2), new Int3(1, 2, 3)));
        Assert.Throws<ArgumentException>(() => _service.Divide(new Double2(1, 1), 0));
        Assert.Throws<ArgumentNullException>(() => _service.Sum(Array.Empty<IVector<double>>()));
    }
}

public class MatrixMathServiceTests
{
    /// <summary>
    /// The service and the test each hold their own factory; matrices made by _factory are accepted
    /// by the service.
    /// </summary>
    private readonly MatrixMathService _service = new(new DefaultModelFactory());
    private readonly DefaultModelFactory _factory = new();

    [Fact]
    public void MultiplyAndDivide_ScaleACopy()
    {
        var matrix = _factory.GetMatrix(new double[,] { { 1, 2 }, { 3, 4 } });

        var doubled = _service.Multiply(matrix, 2);
        var halved = _service.Divide(matrix, 2);

        // ToArray flattens row by row, so {{1,2},{3,4}} doubled reads 2, 4, 6, 8.
        Assert.Equal(new double[] { 2, 4, 6, 8 }, doubled.ToArray());
        Assert.Equal(new double[] { 0.5, 1, 1.5, 2 }, halved.ToArray());
        // The input still reads 1, 2, 3, 4, so Multiply and Divide return new matrices and leave
        // their argument unchanged.
        Assert.Equal(new double[] { 1, 2, 3, 4 }, matrix.ToArray());
    }

    [Fact]
    public void Transpose_SwapsRowsAndColumns()
    {
        var matrix = _factory.GetMatrix(new double[,] { { 1, 2, 3 }, { 4, 5, 6 } });

        var transposed = _service.Transpose(matrix);

        Assert.Equal(3, transposed.RowCount);
        Assert.Equal(2, transposed.ColumnCount);
        // The transposed rows are (1,4), (2,5) and (3,6), flattened row by row.
        Assert.Equal(new double[] { 1, 4, 2, 5, 3, 6 }, transposed.ToArray());
    }

    [Fact]
    public void SumSubtractInverseAndSolve()
    {
        var a = _factory.GetMatrix(new double[,] { { 2, 1 }, { 1, 3 } });
        var b = _factory.GetMatrix(new double[,] { { 1, 1 }, { 1, 1 } });

        Assert.Equal(new double[] { 3, 2, 2, 4 }, _service.Sum(a, b).ToArray());
        Assert.Equal(new double[] { 1, 0, 0, 2 }, _service.Subtract(a, b).ToArray());

        var inverse = _service.Inverse(a, out var identity);
        // The determinant is 2·3 − 1·1 = 5, so the inverse is (1/5)·[[3,−1],[−1,2]] = 0.6, −0.2,
        // −0.2, 0.4; rounding to 12 places absorbs floating-point error, and the out matrix must
        // be the identity.
        Assert.Equal(new[] { 0.6, -0.2, -0.2, 0.4 }, inverse.ToArray().Select(v => System.Math.Round(v, 12)));
        Assert.Equal(new double[] { 1, 0, 0, 1 }, identity.ToArray().Select(v => System.Math.Round(v, 12)));

        // 2x + y = 5, x + 3y = 10 -> x = 1, y = 3
        var solution = _service.Solve(a, new Double2(5, 10));
        // Solve returns a one-column matrix whose rows hold x and y.
        Assert.Equal(2, solution.RowCount);
        Assert.Equal(1.0, solution[0, 0], 12);
        Assert.Equal(3.0, solution[1, 0], 12);
    }

    [Fact]
    public void DivideByZero_AndMissingOperands_AreRejected()
    {
        var a = _factory.GetMatrix(2, 2);
        Assert.Throws<ArgumentException>(() => _service.Divide(a, 0));
        // Subtract with a single operand throws ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => _service.Subtract(a));
    }
}

public class RayMathServiceTests
{
    private readonly RayMathService _service = new();

    [Fact]
    public void CrossingRays_IntersectAheadOfBothStarts()
    {
        // The first ray runs along +x from the origin and the second along +y from (2, −1); they
        // meet at (2, 0), which lies 2 along the first ray and 1 along the second.
        var (intersects, point) = _service.FindIntersectionBetweenRays(
            new Point2D(0, 0), new Vector2D(1, 0), new Point2D(2, -1), new Vector2D(0, 1));

        Assert.True(intersects);
        Assert.Equal(2.0, point.X, 12);
        Assert.Equal(0.0, point.Y, 12);
    }

    [Fact]
    public void ParallelRays_AndCrossingsBehindAStart_DoNotIntersect()
    {
        // Two parallel rays, offset by 1 in y, never meet.
        Assert.False(_service.FindIntersectionBetweenRays(
            new Point2D(0, 0), new Vector2D(1, 0), new Point2D(0, 1), new Vector2D(1, 0)).intersects);
        // The lines meet at (2, 0), but that point lies 1 unit behind the second ray's start at
        // (2, 1), so the rays do not intersect.
        Assert.False(_service.FindIntersectionBetweenRays(
            new Point2D(0, 0), new Vector2D(1, 0), new Point2D(2, 1), new Vector2D(0, 1)).intersects);
    }
}

public class VectorAndPolylineTests
{
    [Fact]
    public void IntegerVectorArithmetic_GivesDoubleVectors()
    {
        // The + and − operators on integer vectors return a DoubleVector of the matching size,
        // Double2 or Double3.
        DoubleVector sum = new Int2(1, 2) + new Int2(3, 4);
        DoubleVector difference = new Int3(1, 2, 3) - new Int3(1, 1, 1);
        DoubleVector mixed = new Double2(0.5, 0.5) + new Int2(1, 1);

        Assert.IsType<Double2>(sum);
        Assert.Equal(new[] { 4.0, 6.0 }, sum.ToArray());
        Assert.IsType<Double3>(difference);
        Assert.Equal(new[] { 0.0, 1.0, 2.0 }, difference.ToArray());
        Assert.Equal(new[] { 1.5, 1.5 }, mixed.ToArray());
    }

    [Fact]
    public void EqualVectors_HashAlike()
    {
        // Contains can find a separately built vector only if equal vectors give equal hash codes.
        var set = new HashSet<Double3> { new Double3(1, 2, 3) };

        Assert.True(new Double3(1, 2, 3) == new Double3(1, 2, 3));
        Assert.Contains(new Double3(1, 2, 3), set);
    }

    [Fact]
    public void Vector3_RotatesAndCrosses()
    {
        var v = new Vector3(1, 0, 0);
        // Rotating (1,0,0) by π/2 about +z gives (0,1,0); the comparison is approximate because
        // cos(π/2) is not exactly 0 in floating point.
        v.RotateAngleAxis(System.Math.PI / 2, new Vector3(0, 0, 1));

        Assert.True(v.ApproximatelyEquals(new Vector3(0, 1, 0)));
        Assert.Equal(new Vector3(0, 0, 1), new Vector3(1, 0, 0).CrossProduct(new Vector3(0, 1, 0)));
        Assert.Equal(5.0, new Vector3(3, 4, 0).Norm(), 12);
    }

    [Fact]
    public void ClosedPolyline_AreaMidpointAndContainment()
    {
        // With closed set to true, the last vertex joins the first, giving four edges.
        var square = new PolyLine3(new List<Vector3>
        {
            new(0, 0, 0), new(4, 0, 0), new(4, 4, 0), new(0, 4, 0)
        }, true);

        Assert.Equal(4, square.Edges.Count);
        Assert.Equal(16.0, square.AreaXY(), 12);
        Assert.True(square.Midpoint().ApproximatelyEquals(new Vector3(2, 2, 0)));
        Assert.True(square.IsSimple());
        Assert.True(square.IsInsidePolygon(new Vector3(1, 3, 0)));
        Assert.False(square.IsInsidePolygon(new Vector3(5, 1, 0)));
        // (4, 2) lies on the right edge: it counts as inside by default and as outside with
        // includeBoundary set to false.
        Assert.True(square.IsInsidePolygon(new Vector3(4, 2, 0)));
        Assert.False(square.IsInsidePolygon(new Vector3(4, 2, 0), includeBoundary: false));
    }

    [Fact]
    public void OpenPolyline_HasNoAreaAndContainsNothing()
    {
        // Three vertices of an open polyline give 2 edges and no closing edge, so there is no
        // area, and even (3, 1), inside the would-be triangle, is not contained.
        var open = new PolyLine3(new List<Vector3> { new(0, 0, 0), new(4, 0, 0), new(4, 4, 0) }, false);

        Assert.Equal(2, open.Edges.Count);
        Assert.Equal(0.0, open.AreaXY());
        Assert.False(open.IsInsidePolygon(new Vector3(3, 1, 0)));
    }

    [Fact]
    public void RigidTransformation_MovesPointsAndInverts()
    {
        var rotation = new RotationMatrix3(System.Math.PI / 2, new Vector3(0, 0, 1));
        // The result (10, 1, 0) shows that the rotation is applied first, taking (1,0,0) to
        // (0,1,0), and the translation by (10,0,0) second.
        var transform = new RigidTransformation3(new Vector3(10, 0, 0), rotation);
        var point = new Vector3(1, 0, 0);
        var moved = new Vector3();

        transform.TransformPoint(point, ref moved);
        Assert.True(moved.ApproximatelyEquals(new Vector3(10, 1, 0)));

        // Invert changes the transform in place, so mapping the moved point again returns the
        // original.
        transform.Invert();
        var back = new Vector3();
        transform.TransformPoint(moved, ref back);
        Assert.True(back.ApproximatelyEquals(new Vector3(1, 0, 0)));
    }
}
