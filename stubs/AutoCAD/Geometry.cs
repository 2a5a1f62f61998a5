// Stand-in for Autodesk.AutoCAD.Geometry (AutoCAD cannot be had): points, vectors, 4x4 matrices, lines, tolerance.
using System;
using System.Globalization;

namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>
    /// Defines points, vectors, a tolerance and affine 4x4 matrices, along with a plane and line
    /// types built on them. Points and vectors are transformed through Matrix3d.Apply, which reads
    /// a Matrix3d created without data as the identity. Their == and != compare within
    /// Tolerance.Global, while Equals compares exactly.
    /// </summary>
    public struct Tolerance
    {
        public Tolerance(double equalVector, double equalPoint) { EqualVector = equalVector; EqualPoint = equalPoint; }
        public double EqualPoint { get; }
        public double EqualVector { get; }
        public static Tolerance Global { get; set; } = new Tolerance(1e-12, 1e-10);
    }

    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public static Point2d Origin => new Point2d(0, 0);
        public double GetDistanceTo(Point2d p) => Math.Sqrt((X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y));
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1})", X, Y);
    }

    public struct Vector2d
    {
        public Vector2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public double Length => Math.Sqrt(X * X + Y * Y);
        public double Angle => Math.Atan2(Y, X) < 0 ? Math.Atan2(Y, X) + 2 * Math.PI : Math.Atan2(Y, X);
    }

    public struct Point3d : IEquatable<Point3d>
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(double[] xyz) : this(xyz[0], xyz[1], xyz[2]) { }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public double this[int i] => i == 0 ? X : i == 1 ? Y : Z;
        public double DistanceTo(Point3d p) => (this - p).Length;
        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
        public Point3d Add(Vector3d v) => this + v;
        public Point3d Subtract(Vector3d v) => this - v;
        public Point3d MultiplyBy(double f) => new Point3d(X * f, Y * f, Z * f);
        public Point3d DivideBy(double f) => new Point3d(X / f, Y / f, Z / f);
        public Point3d TransformBy(Matrix3d m) => m.Apply(this);
        public double[] ToArray() => new[] { X, Y, Z };
        public bool IsEqualTo(Point3d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point3d p, Tolerance t) => DistanceTo(p) <= t.EqualPoint;
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator *(Point3d p, double f) => p.MultiplyBy(f);
        public static Point3d operator *(double f, Point3d p) => p.MultiplyBy(f);
        public static Point3d operator /(Point3d p, double f) => p.DivideBy(f);
        public static Point3d operator *(Matrix3d m, Point3d p) => m.Apply(p);
        public static bool operator ==(Point3d a, Point3d b) => a.IsEqualTo(b);
        public static bool operator !=(Point3d a, Point3d b) => !a.IsEqualTo(b);
        public bool Equals(Point3d p) => X == p.X && Y == p.Y && Z == p.Z;
        public override bool Equals(object obj) => obj is Point3d p && Equals(p);
        public override int GetHashCode() => HashCode.Combine(X, Y, Z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
    }

    public struct Vector3d : IEquatable<Vector3d>
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d(double[] xyz) : this(xyz[0], xyz[1], xyz[2]) { }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public static Vector3d Zero => new Vector3d(0, 0, 0);
        public double this[int i] => i == 0 ? X : i == 1 ? Y : Z;
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public Vector3d GetNormal() { double l = Length; return l == 0 ? this : new Vector3d(X / l, Y / l, Z / l); }
        public Vector3d Negate() => new Vector3d(-X, -Y, -Z);
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public Vector3d MultiplyBy(double f) => new Vector3d(X * f, Y * f, Z * f);
        public Vector3d DivideBy(double f) => new Vector3d(X / f, Y / f, Z / f);
        public Vector3d Add(Vector3d v) => this + v;
        public Vector3d Subtract(Vector3d v) => this - v;
        public Vector3d TransformBy(Matrix3d m) => m.Apply(this);
        public Vector3d GetPerpendicularVector() => Math.Abs(X) < 1.0 / 64 && Math.Abs(Y) < 1.0 / 64 ? YAxis.CrossProduct(this) : ZAxis.CrossProduct(this);
        public double GetAngleTo(Vector3d v)
        {
            double d = Length * v.Length;
            return d == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(v) / d)));
        }
        public double GetAngleTo(Vector3d v, Vector3d reference)
        {
            double a = GetAngleTo(v);
            return CrossProduct(v).DotProduct(reference) < 0 ? 2 * Math.PI - a : a;
        }
        public bool IsParallelTo(Vector3d v) => CrossProduct(v).Length <= Tolerance.Global.EqualVector * Math.Max(1, Length * v.Length);
        public bool IsEqualTo(Vector3d v) => (this - v).Length <= Tolerance.Global.EqualVector;
        public bool IsEqualTo(Vector3d v, Tolerance t) => (this - v).Length <= t.EqualVector;
        public double[] ToArray() => new[] { X, Y, Z };
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => a.Negate();
        public static Vector3d operator *(Vector3d a, double f) => a.MultiplyBy(f);
        public static Vector3d operator *(double f, Vector3d a) => a.MultiplyBy(f);
        public static Vector3d operator /(Vector3d a, double f) => a.DivideBy(f);
        public static Vector3d operator *(Matrix3d m, Vector3d v) => m.Apply(v);
        public static bool operator ==(Vector3d a, Vector3d b) => a.IsEqualTo(b);
        public static bool operator !=(Vector3d a, Vector3d b) => !a.IsEqualTo(b);
        public bool Equals(Vector3d v) => X == v.X && Y == v.Y && Z == v.Z;
        public override bool Equals(object obj) => obj is Vector3d v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(X, Y, Z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
    }

    /// <summary>
    /// Affine 4x4 matrix, row-major, acting on column vectors.
    /// </summary>
    public struct Matrix3d
    {
        private readonly double[] m;

        public Matrix3d(double[] data)
        {
            if (data == null || data.Length != 16) throw new ArgumentException("16 values expected", nameof(data));
            m = (double[])data.Clone();
        }

        private double[] D => m ?? new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        public double this[int row, int col] => D[row * 4 + col];
        public static Matrix3d Identity => new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
        public double[] ToArray() => (double[])D.Clone();
        public Vector3d Translation => new Vector3d(D[3], D[7], D[11]);
        public CoordinateSystem3d CoordinateSystem3d => new CoordinateSystem3d(new Point3d(D[3], D[7], D[11]), new Vector3d(D[0], D[4], D[8]), new Vector3d(D[1], D[5], D[9]));

        internal Point3d Apply(Point3d p)
        {
            var d = D;
            return new Point3d(d[0] * p.X + d[1] * p.Y + d[2] * p.Z + d[3], d[4] * p.X + d[5] * p.Y + d[6] * p.Z + d[7], d[8] * p.X + d[9] * p.Y + d[10] * p.Z + d[11]);
        }

        internal Vector3d Apply(Vector3d v)
        {
            var d = D;
            return new Vector3d(d[0] * v.X + d[1] * v.Y + d[2] * v.Z, d[4] * v.X + d[5] * v.Y + d[6] * v.Z, d[8] * v.X + d[9] * v.Y + d[10] * v.Z);
        }

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            var r = new double[16];
            var x = a.D; var y = b.D;
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += x[i * 4 + k] * y[k * 4 + j];
            return new Matrix3d(r);
        }


        public Matrix3d Inverse()
        {
            // Gauss-Jordan elimination on [M | I].
            var a = (double[])D.Clone();
            var inv = Identity.ToArray();
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r * 4 + c]) > Math.Abs(a[p * 4 + c])) p = r;
                if (Math.Abs(a[p * 4 + c]) < 1e-300) throw new Runtime.Exception(Runtime.ErrorStatus.NonInvertibleMatrix);
                for (int k = 0; k < 4; k++)
                {
                    (a[c * 4 + k], a[p * 4 + k]) = (a[p * 4 + k], a[c * 4 + k]);
                    (inv[c * 4 + k], inv[p * 4 + k]) = (inv[p * 4 + k], inv[c * 4 + k]);
                }
                double f = a[c * 4 + c];
                for (int k = 0; k < 4; k++) { a[c * 4 + k] /= f; inv[c * 4 + k] /= f; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double g = a[r * 4 + c];
                    for (int k = 0; k < 4; k++) { a[r * 4 + k] -= g * a[c * 4 + k]; inv[r * 4 + k] -= g * inv[c * 4 + k]; }
                }
            }
            return new Matrix3d(inv);
        }

        public static Matrix3d Displacement(Vector3d v) => new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });

        public static Matrix3d Scaling(double f, Point3d center) =>
            new Matrix3d(new double[] { f, 0, 0, center.X * (1 - f), 0, f, 0, center.Y * (1 - f), 0, 0, f, center.Z * (1 - f), 0, 0, 0, 1 });

        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            // Rodrigues' rotation about an axis through center.
            var u = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            var r = new Matrix3d(new double[]
            {
                t * u.X * u.X + c, t * u.X * u.Y - s * u.Z, t * u.X * u.Z + s * u.Y, 0,
                t * u.X * u.Y + s * u.Z, t * u.Y * u.Y + c, t * u.Y * u.Z - s * u.X, 0,
                t * u.X * u.Z - s * u.Y, t * u.Y * u.Z + s * u.X, t * u.Z * u.Z + c, 0,
                0, 0, 0, 1
            });
            return Displacement(center.GetAsVector()) * r * Displacement(center.GetAsVector().Negate());
        }


        // Local-to-world matrix of a coordinate system.
        private static Matrix3d WorldToPlane(Point3d o, Vector3d x, Vector3d y, Vector3d z) =>
            new Matrix3d(new double[] { x.X, y.X, z.X, o.X, x.Y, y.Y, z.Y, o.Y, x.Z, y.Z, z.Z, o.Z, 0, 0, 0, 1 });

        public static Matrix3d WorldToPlane(Vector3d normal) => PlaneToWorld(normal).Inverse();

        public static Matrix3d PlaneToWorld(Vector3d normal)
        {
            var z = normal.GetNormal();
            // Arbitrary axis algorithm.
            var x = (Math.Abs(z.X) < 1.0 / 64 && Math.Abs(z.Y) < 1.0 / 64 ? Vector3d.YAxis.CrossProduct(z) : Vector3d.ZAxis.CrossProduct(z)).GetNormal();
            var y = z.CrossProduct(x);
            return WorldToPlane(Point3d.Origin, x, y, z);
        }

        public override string ToString() => string.Join(",", D);
    }

    public struct CoordinateSystem3d
    {
        public CoordinateSystem3d(Point3d origin, Vector3d xAxis, Vector3d yAxis)
        {
            Origin = origin; Xaxis = xAxis; Yaxis = yAxis; Zaxis = xAxis.CrossProduct(yAxis);
        }
        public Point3d Origin { get; }
        public Vector3d Xaxis { get; }
        public Vector3d Yaxis { get; }
        public Vector3d Zaxis { get; }
    }

    public class Plane
    {
        public Plane() : this(Point3d.Origin, Vector3d.ZAxis) { }
        public Plane(Point3d origin, Vector3d normal) { PointOnPlane = origin; Normal = normal.GetNormal(); }
        public Point3d PointOnPlane { get; }
        public Vector3d Normal { get; }
        public double DistanceTo(Point3d p) => Math.Abs((p - PointOnPlane).DotProduct(Normal));
    }

    public abstract class Curve3d
    {
        public abstract Curve3d TransformBy(Matrix3d m);
    }

    /// <summary>
    /// Unbounded line through a point with a direction.
    /// </summary>
    public class Line3d : Curve3d
    {
        public Line3d() : this(Point3d.Origin, Vector3d.XAxis) { }
        public Line3d(Point3d point, Vector3d direction) { PointOnLine = point; span = direction; }
        public Line3d(Point3d p1, Point3d p2) : this(p1, p2 - p1) { }
        public Point3d PointOnLine { get; private set; }
        private protected Vector3d span;
        /// <summary> The unit direction (as AutoCAD's LinearEntity3d.Direction). </summary>
        public Vector3d Direction => span.GetNormal();
        public Point3d StartPoint => PointOnLine;
        public Point3d EndPoint => PointOnLine + span;

        public override Curve3d TransformBy(Matrix3d m)
        {
            PointOnLine = PointOnLine.TransformBy(m);
            span = span.TransformBy(m);
            return this;
        }

        public PointOnCurve3d GetClosestPointTo(Point3d p)
        {
            var d = span;
            double t = d.DotProduct(p - PointOnLine) / d.DotProduct(d);
            return new PointOnCurve3d(PointOnLine + d * t, t);
        }

        /// <summary>
        /// Closest point on this line to p, measured after both are projected along projectDirection.
        /// </summary>
        public PointOnCurve3d GetProjectedClosestPointTo(Point3d p, Vector3d projectDirection)
        {
            var n = projectDirection.GetNormal();
            Vector3d Flat(Vector3d v) => v - n * v.DotProduct(n);
            var d = Flat(span);
            var w = Flat(p - PointOnLine);
            double dd = d.DotProduct(d);
            double t = dd == 0 ? 0 : d.DotProduct(w) / dd;
            return new PointOnCurve3d(PointOnLine + span * t, t);
        }

        public double GetDistanceTo(Point3d p) => GetClosestPointTo(p).Point.DistanceTo(p);

        public Point3d[] IntersectWith(Line3d other)
        {
            var r = PointOnLine - other.PointOnLine;
            var n = Direction.CrossProduct(other.Direction);
            double nn = n.DotProduct(n);
            if (nn <= Tolerance.Global.EqualVector) return null;
            double t = other.Direction.CrossProduct(r).DotProduct(n) / nn;
            var p = PointOnLine + Direction * t;
            return other.GetDistanceTo(p) <= Tolerance.Global.EqualPoint * 1000 ? new[] { p } : null;
        }
    }

    public class LineSegment3d : Line3d
    {
        /// <summary>
        /// LineSegment3d inherits Line3d's unbounded GetClosestPointTo, GetDistanceTo and
        /// IntersectWith, so results can fall beyond the endpoints. For example, the closest point
        /// to (5,1,0) on the segment from (0,0,0) to (1,0,0) comes out as (5,0,0). AutoCAD instead
        /// clamps to the segment and reports only intersections lying on it.
        /// </summary>
        public LineSegment3d(Point3d start, Point3d end) : base(start, end) { }
        public double Length => span.Length;
        public Point3d MidPoint => PointOnLine + span * 0.5;
    }

    public class PointOnCurve3d
    {
        public PointOnCurve3d(Point3d point, double parameter) { Point = point; Parameter = parameter; }
        public Point3d Point { get; }
        public double Parameter { get; }
        public Point3d GetPoint() => Point;
    }
}
