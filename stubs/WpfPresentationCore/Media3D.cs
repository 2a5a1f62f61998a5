// Stand-in for WPF's PresentationCore (WPF cannot run here): the retained 3D scene types (Media3D models, meshes,
// materials, transforms, visuals), named colours and brushes, image brushes and font weights - plain data, nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Windows
{
    /// <summary>
    /// Builds WPF-shaped 3D scene data: models, meshes, materials, brushes and visuals only hold
    /// their properties, and the collections wrap a List with Add, Clear, indexing and enumeration.
    /// Transforms turn their properties into a Matrix3D through Value. RotateTransform3D turns its
    /// rotation's matrix about the centre by moving the centre back to itself, Transform3DGroup
    /// multiplies its children's matrices in order, and Transform3D.Transform applies the result to
    /// a point. AxisAngleRotation3D normalizes a copy of Axis and converts Angle from degrees to
    /// radians. Font weights, colours and brushes are fixed values built on each read.
    /// </summary>
    public struct FontWeight : IEquatable<FontWeight>
    {
        internal FontWeight(int weight) { Weight = weight; }
        private int Weight { get; }
        public bool Equals(FontWeight other) => Weight == other.Weight;
        public override bool Equals(object o) => o is FontWeight w && Equals(w);
        public override int GetHashCode() => Weight;
    }

    public static class FontWeights
    {
        public static FontWeight Normal => new FontWeight(400);
        public static FontWeight SemiBold => new FontWeight(600);
        public static FontWeight Bold => new FontWeight(700);
    }
}

namespace System.Windows.Media
{
    public static class Colors
    {
        public static Color Black => Color.FromRgb(0x00, 0x00, 0x00);
        public static Color White => Color.FromRgb(0xFF, 0xFF, 0xFF);
        public static Color Red => Color.FromRgb(0xFF, 0x00, 0x00);
        public static Color Green => Color.FromRgb(0x00, 0x80, 0x00);
        public static Color Blue => Color.FromRgb(0x00, 0x00, 0xFF);
        public static Color Lime => Color.FromRgb(0x00, 0xFF, 0x00);
        public static Color Orange => Color.FromRgb(0xFF, 0xA5, 0x00);
        public static Color DarkOrange => Color.FromRgb(0xFF, 0x8C, 0x00);
        public static Color DimGray => Color.FromRgb(0x69, 0x69, 0x69);
        public static Color LightGray => Color.FromRgb(0xD3, 0xD3, 0xD3);
        public static Color LightSlateGray => Color.FromRgb(0x77, 0x88, 0x99);
        public static Color LightPink => Color.FromRgb(0xFF, 0xB6, 0xC1);
    }

    public static class Brushes
    {
        /// <summary>
        /// Each read builds a new brush that can be changed, where WPF returns one shared, frozen
        /// brush per colour.
        /// </summary>
        public static SolidColorBrush Black => new SolidColorBrush(Colors.Black);
        public static SolidColorBrush Red => new SolidColorBrush(Colors.Red);
        public static SolidColorBrush Green => new SolidColorBrush(Colors.Green);
    }

    public abstract class TileBrush : Brush
    {
    }

    public sealed class ImageBrush : TileBrush
    {
        public ImageBrush() { }
        public ImageBrush(ImageSource image) { ImageSource = image; }
        public ImageSource ImageSource { get; set; }
    }

    public sealed class Int32Collection : System.Windows.Media.Animation.Animatable, IEnumerable<int>
    {
        private readonly List<int> items = new List<int>();
        public int Count => items.Count;
        public int this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(int value) => items.Add(value);
        public void Clear() => items.Clear();
        public IEnumerator<int> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
    public sealed class PointCollection : System.Windows.Media.Animation.Animatable, IEnumerable<System.Windows.Point>
    {
        private readonly List<System.Windows.Point> items = new List<System.Windows.Point>();
        public int Count => items.Count;
        public System.Windows.Point this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(System.Windows.Point value) => items.Add(value);
        public void Clear() => items.Clear();
        public IEnumerator<System.Windows.Point> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}

namespace System.Windows.Media.Media3D
{
    public sealed class Point3DCollection : System.Windows.Media.Animation.Animatable, IEnumerable<Point3D>
    {
        private readonly List<Point3D> items = new List<Point3D>();
        public int Count => items.Count;
        public Point3D this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(Point3D value) => items.Add(value);
        public void Clear() => items.Clear();
        public IEnumerator<Point3D> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
    public sealed class Model3DCollection : System.Windows.Media.Animation.Animatable, IEnumerable<Model3D>
    {
        private readonly List<Model3D> items = new List<Model3D>();
        public int Count => items.Count;
        public Model3D this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(Model3D value) => items.Add(value);
        public void Clear() => items.Clear();
        public IEnumerator<Model3D> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
    public sealed class Transform3DCollection : System.Windows.Media.Animation.Animatable, IEnumerable<Transform3D>
    {
        private readonly List<Transform3D> items = new List<Transform3D>();
        public int Count => items.Count;
        public Transform3D this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(Transform3D value) => items.Add(value);
        public void Clear() => items.Clear();
        public IEnumerator<Transform3D> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public abstract class Model3D : System.Windows.Media.Animation.Animatable
    {
        /// <summary>
        /// Null until set here, as is Visual3D.Transform, where WPF defaults both to the identity
        /// transform.
        /// </summary>
        public Transform3D Transform { get; set; }
    }

    public sealed class Model3DGroup : Model3D
    {
        public Model3DCollection Children { get; set; } = new Model3DCollection();
    }

    public sealed class GeometryModel3D : Model3D
    {
        public GeometryModel3D() { }
        public GeometryModel3D(Geometry3D geometry, Material material) { Geometry = geometry; Material = material; }
        public Geometry3D Geometry { get; set; }
        public Material Material { get; set; }
        public Material BackMaterial { get; set; }
    }

    public abstract class Geometry3D : System.Windows.Media.Animation.Animatable
    {
    }

    public sealed class MeshGeometry3D : Geometry3D
    {
        public Point3DCollection Positions { get; set; } = new Point3DCollection();
        public System.Windows.Media.PointCollection TextureCoordinates { get; set; } = new System.Windows.Media.PointCollection();
        public System.Windows.Media.Int32Collection TriangleIndices { get; set; } = new System.Windows.Media.Int32Collection();
    }

    public abstract class Material : System.Windows.Media.Animation.Animatable
    {
    }

    public sealed class DiffuseMaterial : Material
    {
        public DiffuseMaterial() { }
        public DiffuseMaterial(System.Windows.Media.Brush brush) { Brush = brush; }
        public System.Windows.Media.Brush Brush { get; set; }
    }

    public abstract class GeneralTransform3D : System.Windows.Media.Animation.Animatable
    {
    }

    public abstract class Transform3D : GeneralTransform3D
    {
        public abstract Matrix3D Value { get; }
        public Point3D Transform(Point3D point) => Value.Transform(point);
    }

    public sealed class TranslateTransform3D : Transform3D
    {
        public TranslateTransform3D() { }
        public TranslateTransform3D(Vector3D offset) { OffsetX = offset.X; OffsetY = offset.Y; OffsetZ = offset.Z; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public double OffsetZ { get; set; }
        public override Matrix3D Value { get { var m = Matrix3D.Identity; m.Translate(new Vector3D(OffsetX, OffsetY, OffsetZ)); return m; } }
    }

    public sealed class ScaleTransform3D : Transform3D
    {
        public ScaleTransform3D() { ScaleX = ScaleY = ScaleZ = 1; }
        public ScaleTransform3D(double scaleX, double scaleY, double scaleZ) { ScaleX = scaleX; ScaleY = scaleY; ScaleZ = scaleZ; }
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        public double ScaleZ { get; set; }
        public override Matrix3D Value => new Matrix3D(ScaleX, 0, 0, 0, 0, ScaleY, 0, 0, 0, 0, ScaleZ, 0, 0, 0, 0, 1);
    }

    public abstract class Rotation3D : System.Windows.Media.Animation.Animatable
    {
        internal abstract Matrix3D Matrix { get; }
    }

    /// <summary>Rotation by Angle (degrees) about Axis.</summary>
    public sealed class AxisAngleRotation3D : Rotation3D
    {
        public AxisAngleRotation3D() { Axis = new Vector3D(0, 1, 0); }
        public AxisAngleRotation3D(Vector3D axis, double angle) { Axis = axis; Angle = angle; }
        public Vector3D Axis { get; set; }
        public double Angle { get; set; }
        internal override Matrix3D Matrix
        {
            get
            {
                var a = Axis;
                a.Normalize();
                double r = Angle * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r), t = 1 - c;
                return new Matrix3D(
                    t * a.X * a.X + c, t * a.X * a.Y + s * a.Z, t * a.X * a.Z - s * a.Y, 0,
                    t * a.X * a.Y - s * a.Z, t * a.Y * a.Y + c, t * a.Y * a.Z + s * a.X, 0,
                    t * a.X * a.Z + s * a.Y, t * a.Y * a.Z - s * a.X, t * a.Z * a.Z + c, 0,
                    0, 0, 0, 1);
            }
        }
    }

    /// <summary>Rotation about the center (CenterX, CenterY, CenterZ).</summary>
    public sealed class RotateTransform3D : Transform3D
    {
        public RotateTransform3D() { }
        public RotateTransform3D(Rotation3D rotation) { Rotation = rotation; }
        public RotateTransform3D(Rotation3D rotation, double centerX, double centerY, double centerZ) { Rotation = rotation; CenterX = centerX; CenterY = centerY; CenterZ = centerZ; }
        public Rotation3D Rotation { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double CenterZ { get; set; }
        public override Matrix3D Value
        {
            get
            {
                var m = Rotation?.Matrix ?? Matrix3D.Identity;
                var center = new Point3D(CenterX, CenterY, CenterZ);
                var moved = m.Transform(center);
                m.Translate(center - moved);
                return m;
            }
        }
    }

    /// <summary>The children applied in order.</summary>
    public sealed class Transform3DGroup : Transform3D
    {
        public Transform3DCollection Children { get; set; } = new Transform3DCollection();
        public override Matrix3D Value
        {
            get
            {
                var result = Matrix3D.Identity;
                foreach (var child in Children)
                {
                    result = Multiply(result, child.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Treats both matrices as affine, fixing the last column at 0, 0, 0, 1 and dropping M14,
        /// M24, M34 and M44; WPF multiplies all sixteen entries.
        /// </summary>
        private static Matrix3D Multiply(Matrix3D a, Matrix3D b) => new Matrix3D(
            a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31, a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32, a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33, 0,
            a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31, a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32, a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33, 0,
            a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31, a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32, a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33, 0,
            a.OffsetX * b.M11 + a.OffsetY * b.M21 + a.OffsetZ * b.M31 + b.OffsetX, a.OffsetX * b.M12 + a.OffsetY * b.M22 + a.OffsetZ * b.M32 + b.OffsetY, a.OffsetX * b.M13 + a.OffsetY * b.M23 + a.OffsetZ * b.M33 + b.OffsetZ, 1);
    }

    public abstract class Visual3D : DependencyObject
    {
        public Transform3D Transform { get; set; }
    }

    public class ModelVisual3D : Visual3D
    {
        public Model3D Content { get; set; }
    }
}
