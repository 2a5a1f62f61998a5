// Stand-in for HelixToolkit.Wpf (not served): materials, transforms, rays and the mesh builder of the visuals.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public static class MaterialHelper
    {
        /// <summary>A diffuse material of the colour at full opacity.</summary>
        public static Material CreateMaterial(Color color) => CreateMaterial(color, 1);

        /// <summary>A diffuse material of the colour with the given opacity (0..1).</summary>
        public static Material CreateMaterial(Color color, double opacity) =>
            new DiffuseMaterial(new SolidColorBrush(color) { Opacity = opacity });

        /// <summary>A diffuse material that shows the image with the given opacity.</summary>
        public static Material CreateImageMaterial(ImageSource image, double opacity, bool freeze = true)
        {
            var material = new DiffuseMaterial(new ImageBrush(image) { Opacity = opacity });
            if (freeze && material.CanFreeze)
            {
                material.Freeze();
            }
            return material;
        }
    }

    public static class Transform3DHelper
    {
        /// <summary>First t1, then t2.</summary>
        public static Transform3D CombineTransform(Transform3D t1, Transform3D t2)
        {
            var group = new Transform3DGroup();
            group.Children.Add(t1);
            group.Children.Add(t2);
            return group;
        }
    }

    public static class Point3DExtensions
    {
        public static Vector3D ToVector3D(this Point3D point) => new Vector3D(point.X, point.Y, point.Z);
    }

    /// <summary>A ray from Origin along Direction.</summary>
    public class Ray3D
    {
        public Ray3D()
        {
        }

        public Ray3D(Point3D origin, Vector3D direction)
        {
            Origin = origin;
            Direction = direction;
        }

        public Point3D Origin { get; set; }
        public Vector3D Direction { get; set; }

        /// <summary>Where the ray's line meets the plane through position with the normal; false when parallel.</summary>
        public bool PlaneIntersection(Point3D position, Vector3D normal, out Point3D intersection)
        {
            double denominator = Vector3D.DotProduct(normal, Direction);
            if (Math.Abs(denominator) < 1e-12)
            {
                intersection = default;
                return false;
            }
            double t = Vector3D.DotProduct(normal, position - Origin) / denominator;
            intersection = Origin + t * Direction;
            return true;
        }
    }

    /// <summary>Builds triangle meshes.</summary>
    internal class MeshBuilder
    {
        public MeshGeometry3D Mesh { get; } = new MeshGeometry3D();

        private void AddQuad(Point3D p0, Point3D p1, Point3D p2, Point3D p3)
        {
            int i = Mesh.Positions.Count;
            Mesh.Positions.Add(p0);
            Mesh.Positions.Add(p1);
            Mesh.Positions.Add(p2);
            Mesh.Positions.Add(p3);
            Mesh.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            Mesh.TextureCoordinates.Add(new System.Windows.Point(1, 1));
            Mesh.TextureCoordinates.Add(new System.Windows.Point(1, 0));
            Mesh.TextureCoordinates.Add(new System.Windows.Point(0, 0));
            foreach (int k in new[] { 0, 1, 2, 0, 2, 3 })
            {
                Mesh.TriangleIndices.Add(i + k);
            }
        }

        /// <summary>An axis-aligned box of size (x, y, z) around center.</summary>
        public void AddBox(Point3D center, double x, double y, double z)
        {
            var c = new Point3D[8];
            for (int k = 0; k < 8; k++)
            {
                c[k] = new Point3D(center.X + ((k & 1) == 0 ? -x : x) / 2, center.Y + ((k & 2) == 0 ? -y : y) / 2, center.Z + ((k & 4) == 0 ? -z : z) / 2);
            }
            AddQuad(c[0], c[2], c[3], c[1]); // bottom
            AddQuad(c[4], c[5], c[7], c[6]); // top
            AddQuad(c[0], c[1], c[5], c[4]); // front
            AddQuad(c[2], c[6], c[7], c[3]); // back
            AddQuad(c[0], c[4], c[6], c[2]); // left
            AddQuad(c[1], c[3], c[7], c[5]); // right
        }

        /// <summary>A flat rectangle around center spanned by the unit directions u (length) and v (width), in divU x divV cells.</summary>
        public void AddRectangle(Point3D center, Vector3D u, Vector3D v, double length, double width, int divU = 1, int divV = 1)
        {
            divU = Math.Max(1, divU);
            divV = Math.Max(1, divV);
            var origin = center - u * (length / 2) - v * (width / 2);
            for (int i = 0; i < divU; i++)
            {
                for (int j = 0; j < divV; j++)
                {
                    var p0 = origin + u * (length * i / divU) + v * (width * j / divV);
                    var du = u * (length / divU);
                    var dv = v * (width / divV);
                    AddQuad(p0, p0 + du, p0 + du + dv, p0 + dv);
                }
            }
        }

        /// <summary>A tube from p1 to p2 (outer and, when above 0, inner diameter) with 12 sides.</summary>
        public void AddPipe(Point3D p1, Point3D p2, double diameter, double innerDiameter, int sides = 12)
        {
            var axis = p2 - p1;
            if (axis.Length == 0)
            {
                return;
            }
            axis.Normalize();
            var u = Vector3D.CrossProduct(axis, Math.Abs(axis.Z) < 0.9 ? new Vector3D(0, 0, 1) : new Vector3D(1, 0, 0));
            u.Normalize();
            var v = Vector3D.CrossProduct(axis, u);
            foreach (double d in innerDiameter > 0 ? new[] { diameter, innerDiameter } : new[] { diameter })
            {
                for (int k = 0; k < sides; k++)
                {
                    double a0 = 2 * Math.PI * k / sides, a1 = 2 * Math.PI * (k + 1) / sides;
                    var r0 = (u * Math.Cos(a0) + v * Math.Sin(a0)) * (d / 2);
                    var r1 = (u * Math.Cos(a1) + v * Math.Sin(a1)) * (d / 2);
                    AddQuad(p1 + r0, p1 + r1, p2 + r1, p2 + r0);
                }
            }
        }

        /// <summary>A sphere of 12 x 8 cells.</summary>
        public void AddSphere(Point3D center, double radius, int slices = 12, int stacks = 8)
        {
            Point3D At(int i, int j)
            {
                double theta = 2 * Math.PI * i / slices, phi = Math.PI * j / stacks;
                return new Point3D(center.X + radius * Math.Sin(phi) * Math.Cos(theta), center.Y + radius * Math.Sin(phi) * Math.Sin(theta), center.Z + radius * Math.Cos(phi));
            }
            for (int i = 0; i < slices; i++)
            {
                for (int j = 0; j < stacks; j++)
                {
                    AddQuad(At(i, j), At(i, j + 1), At(i + 1, j + 1), At(i + 1, j));
                }
            }
        }
    }
}
