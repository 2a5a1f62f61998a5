// Stand-in for WPF's PresentationCore (WPF cannot run here): 3D points and vectors, colours, brushes, image sources,
// visibility and the clipboard (kept in this process).
using System;
using System.Globalization;
using System.IO;

namespace System.Windows
{
    /// <summary>
    /// Gives WPF's value types their arithmetic: Vector3D and Point3D have component-wise operators
    /// and convert into each other, and Matrix3D transforms both as row vectors, adding its offset
    /// to points only. A default Matrix3D reads as the identity through V, and a setter or
    /// Translate first copies the identity in, so unset entries are never taken as zeros. Color
    /// packs four bytes and prints them as #AARRGGBB. BitmapImage copies its source bytes at
    /// EndInit and takes a size from them.
    /// </summary>
    public enum Visibility : byte { Visible = 0, Hidden = 1, Collapsed = 2 }

    /// <summary>
    /// The clipboard of this process.
    /// </summary>
    public static class Clipboard
    {
        private static string text;
        public static void SetText(string value) => text = value ?? throw new ArgumentNullException(nameof(value));
        public static string GetText() => text ?? string.Empty;
        public static void Clear() => text = null;
    }
}

namespace System.Windows
{
    public class UIElement : Media.Visual
    {
        public Visibility Visibility { get; set; }
        /// <summary>
        /// Stays false unless a subclass sets it; WPF computes it from whether the element is shown
        /// in a visible tree.
        /// </summary>
        public bool IsVisible { get; protected set; }
        public bool IsEnabled { get; set; } = true;
    }
}

namespace System.Windows.Media
{
    public abstract class Visual : DependencyObject
    {
    }
}

namespace System.Windows.Media.Animation
{
    public abstract class Animatable : Freezable
    {
    }
}

namespace System.Windows.Media
{
    public struct Color : IEquatable<Color>
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };
        public static Color FromRgb(byte r, byte g, byte b) => FromArgb(255, r, g, b);
        public bool Equals(Color c) => c.A == A && c.R == R && c.G == G && c.B == B;
        public override bool Equals(object o) => o is Color c && Equals(c);
        public override int GetHashCode() => (A << 24) | (R << 16) | (G << 8) | B;
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public abstract class Brush : System.Windows.Media.Animation.Animatable
    {
        public double Opacity { get; set; } = 1;
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public override string ToString() => Color.ToString();
    }

    public abstract class ImageSource : System.Windows.Media.Animation.Animatable
    {
        public abstract double Width { get; }
        public abstract double Height { get; }
    }
}

namespace System.Windows.Media.Imaging
{
    public enum BitmapCacheOption { Default = 0, OnDemand = 0, OnLoad = 1, None = 2 }

    public abstract class BitmapSource : ImageSource
    {
        public virtual int PixelWidth { get; protected set; }
        public virtual int PixelHeight { get; protected set; }
        /// <summary>
        /// Equal to the pixel counts, which WPF gives only for 96 DPI images; WPF scales Width and
        /// Height by the image's DPI.
        /// </summary>
        public override double Width => PixelWidth;
        public override double Height => PixelHeight;
    }

    /// <summary>
    /// Keeps the encoded image; the size is read from a PNG header. Nothing is decoded or drawn.
    /// </summary>
    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage() { }
        public BitmapImage(Uri uriSource) { UriSource = uriSource; EndInit(); }
        public Stream StreamSource { get; set; }
        public Uri UriSource { get; set; }
        public BitmapCacheOption CacheOption { get; set; }
        public byte[] Data { get; private set; }
        public void BeginInit() { }

        public void EndInit()
        {
            if (StreamSource != null)
            {
                // The stream is read to its end here whatever CacheOption says; WPF reads it at
                // EndInit only with OnLoad.
                using var ms = new MemoryStream();
                StreamSource.CopyTo(ms);
                Data = ms.ToArray();
            }
            else if (UriSource != null && UriSource.IsFile)
            {
                Data = File.ReadAllBytes(UriSource.LocalPath);
            }
            // PNG: signature, then IHDR with width and height as big-endian integers at bytes 16 and 20.
            if (Data != null && Data.Length >= 24 && Data[1] == 'P' && Data[2] == 'N' && Data[3] == 'G')
            {
                PixelWidth = (Data[16] << 24) | (Data[17] << 16) | (Data[18] << 8) | Data[19];
                PixelHeight = (Data[20] << 24) | (Data[21] << 16) | (Data[22] << 8) | Data[23];
            }
        }
    }
}

namespace System.Windows.Media.Media3D
{
    public struct Vector3D : IFormattable
    {
        public Vector3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public double LengthSquared => X * X + Y * Y + Z * Z;

        public void Normalize()
        {
            double l = Length;
            X /= l; Y /= l; Z /= l;
        }

        public void Negate() { X = -X; Y = -Y; Z = -Z; }

        /// <summary>
        /// Angle in degrees, computed as WPF does it for accuracy at small and near-straight angles.
        /// </summary>
        public static double AngleBetween(Vector3D vector1, Vector3D vector2)
        {
            vector1.Normalize();
            vector2.Normalize();
            double ratio = DotProduct(vector1, vector2);
            double theta = ratio < 0 ? Math.PI - 2.0 * Math.Asin((-vector1 - vector2).Length / 2.0) : 2.0 * Math.Asin((vector1 - vector2).Length / 2.0);
            return theta * (180.0 / Math.PI);
        }

        public static double DotProduct(Vector3D a, Vector3D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3D CrossProduct(Vector3D a, Vector3D b) => new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static Vector3D Add(Vector3D a, Vector3D b) => a + b;
        public static Vector3D Subtract(Vector3D a, Vector3D b) => a - b;
        public static Vector3D Multiply(Vector3D v, double f) => v * f;
        public static Vector3D Multiply(double f, Vector3D v) => v * f;
        public static Vector3D Divide(Vector3D v, double f) => v / f;
        public static Vector3D Multiply(Vector3D v, Matrix3D m) => m.Transform(v);
        public static Vector3D operator +(Vector3D a, Vector3D b) => new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3D operator +(Vector3D v, Point3D p) => new Point3D(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Vector3D operator -(Vector3D a, Vector3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3D operator -(Vector3D v, Point3D p) => new Point3D(v.X - p.X, v.Y - p.Y, v.Z - p.Z);
        public static Vector3D operator -(Vector3D a) => new Vector3D(-a.X, -a.Y, -a.Z);
        public static Vector3D operator *(Vector3D v, double f) => new Vector3D(v.X * f, v.Y * f, v.Z * f);
        public static Vector3D operator *(double f, Vector3D v) => new Vector3D(v.X * f, v.Y * f, v.Z * f);
        public static Vector3D operator *(Vector3D v, Matrix3D m) => m.Transform(v);
        public static Vector3D operator /(Vector3D v, double f) => v * (1.0 / f);
        public static explicit operator Point3D(Vector3D v) => new Point3D(v.X, v.Y, v.Z);
        public static bool operator ==(Vector3D a, Vector3D b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3D a, Vector3D b) => !(a == b);
        public static bool Equals(Vector3D a, Vector3D b) => a.X.Equals(b.X) && a.Y.Equals(b.Y) && a.Z.Equals(b.Z);
        public bool Equals(Vector3D v) => Equals(this, v);
        public override bool Equals(object o) => o is Vector3D v && Equals(this, v);
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        public override string ToString() => ToString(null, null);
        public string ToString(IFormatProvider provider) => ToString(null, provider);
        public string ToString(string format, IFormatProvider provider) => Point3D.Format(X, Y, Z, format, provider);
    }

    public struct Point3D : IFormattable
    {
        public Point3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public void Offset(double offsetX, double offsetY, double offsetZ) { X += offsetX; Y += offsetY; Z += offsetZ; }
        public static Point3D Add(Point3D p, Vector3D v) => p + v;
        public static Point3D Subtract(Point3D p, Vector3D v) => p - v;
        public static Vector3D Subtract(Point3D a, Point3D b) => a - b;
        public static Point3D Multiply(Point3D p, Matrix3D m) => m.Transform(p);
        public static Point3D operator +(Point3D p, Vector3D v) => new Point3D(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3D operator -(Point3D p, Vector3D v) => new Point3D(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3D operator -(Point3D a, Point3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3D operator *(Point3D p, Matrix3D m) => m.Transform(p);
        public static explicit operator Vector3D(Point3D p) => new Vector3D(p.X, p.Y, p.Z);
        public static bool operator ==(Point3D a, Point3D b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3D a, Point3D b) => !(a == b);
        public static bool Equals(Point3D a, Point3D b) => a.X.Equals(b.X) && a.Y.Equals(b.Y) && a.Z.Equals(b.Z);
        public bool Equals(Point3D p) => Equals(this, p);
        public override bool Equals(object o) => o is Point3D p && Equals(this, p);
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        public override string ToString() => ToString(null, null);
        public string ToString(IFormatProvider provider) => ToString(null, provider);
        public string ToString(string format, IFormatProvider provider) => Format(X, Y, Z, format, provider);

        internal static string Format(double x, double y, double z, string format, IFormatProvider provider)
        {
            // WPF separates with ';' where the decimal separator is ',' and with ',' otherwise.
            var nf = NumberFormatInfo.GetInstance(provider);
            string sep = nf.NumberDecimalSeparator == "," ? ";" : ",";
            return string.Join(sep, x.ToString(format, provider), y.ToString(format, provider), z.ToString(format, provider));
        }
    }

    /// <summary>
    /// 3D affine matrix acting on row vectors (p * M), as WPF's.
    /// </summary>
    public struct Matrix3D
    {
        private bool notIdentity;
        private double m11, m12, m13, m14, m21, m22, m23, m24, m31, m32, m33, m34, ox, oy, oz, m44;

        public Matrix3D(double m11, double m12, double m13, double m14, double m21, double m22, double m23, double m24,
            double m31, double m32, double m33, double m34, double offsetX, double offsetY, double offsetZ, double m44)
        {
            notIdentity = true;
            this.m11 = m11; this.m12 = m12; this.m13 = m13; this.m14 = m14;
            this.m21 = m21; this.m22 = m22; this.m23 = m23; this.m24 = m24;
            this.m31 = m31; this.m32 = m32; this.m33 = m33; this.m34 = m34;
            ox = offsetX; oy = offsetY; oz = offsetZ; this.m44 = m44;
        }

        public static Matrix3D Identity => new Matrix3D(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);
        private Matrix3D V => notIdentity ? this : Identity;
        public double M11 { get => V.m11; set { this = V; m11 = value; } }
        public double M12 { get => V.m12; set { this = V; m12 = value; } }
        public double M13 { get => V.m13; set { this = V; m13 = value; } }
        public double M21 { get => V.m21; set { this = V; m21 = value; } }
        public double M22 { get => V.m22; set { this = V; m22 = value; } }
        public double M23 { get => V.m23; set { this = V; m23 = value; } }
        public double M31 { get => V.m31; set { this = V; m31 = value; } }
        public double M32 { get => V.m32; set { this = V; m32 = value; } }
        public double M33 { get => V.m33; set { this = V; m33 = value; } }
        public double OffsetX { get => V.ox; set { this = V; ox = value; } }
        public double OffsetY { get => V.oy; set { this = V; oy = value; } }
        public double OffsetZ { get => V.oz; set { this = V; oz = value; } }

        public void Translate(Vector3D offset) { this = V; ox += offset.X; oy += offset.Y; oz += offset.Z; }

        /// <summary>
        /// The fourth column is ignored, so a projective matrix gets no division by w as it does in
        /// WPF; affine matrices give the same point.
        /// </summary>
        public Point3D Transform(Point3D p)
        {
            var m = V;
            return new Point3D(p.X * m.m11 + p.Y * m.m21 + p.Z * m.m31 + m.ox, p.X * m.m12 + p.Y * m.m22 + p.Z * m.m32 + m.oy, p.X * m.m13 + p.Y * m.m23 + p.Z * m.m33 + m.oz);
        }

        public Vector3D Transform(Vector3D v)
        {
            var m = V;
            return new Vector3D(v.X * m.m11 + v.Y * m.m21 + v.Z * m.m31, v.X * m.m12 + v.Y * m.m22 + v.Z * m.m32, v.X * m.m13 + v.Y * m.m23 + v.Z * m.m33);
        }

        public static bool operator ==(Matrix3D a, Matrix3D b)
        {
            var x = a.V; var y = b.V;
            return x.m11 == y.m11 && x.m12 == y.m12 && x.m13 == y.m13 && x.m14 == y.m14 && x.m21 == y.m21 && x.m22 == y.m22 && x.m23 == y.m23 && x.m24 == y.m24
                && x.m31 == y.m31 && x.m32 == y.m32 && x.m33 == y.m33 && x.m34 == y.m34 && x.ox == y.ox && x.oy == y.oy && x.oz == y.oz && x.m44 == y.m44;
        }

        public static bool operator !=(Matrix3D a, Matrix3D b) => !(a == b);
        public override bool Equals(object o) => o is Matrix3D m && m == this;
        public override int GetHashCode() => V.m11.GetHashCode() ^ V.ox.GetHashCode();
    }
}
