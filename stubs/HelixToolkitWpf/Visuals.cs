// Stand-in for HelixToolkit.Wpf (not served): the visuals 026 uses; each setter rebuilds the visual's model.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    /// <summary>A visual whose content is one mesh model (Model), rebuilt from its properties.</summary>
    public abstract class MeshElement3D : ModelVisual3D
    {
        private Material _material;
        private Material _backMaterial;

        public GeometryModel3D Model { get; } = new GeometryModel3D();

        public Material Material { get => _material; set { _material = value; UpdateModel(); } }
        public Material BackMaterial { get => _backMaterial; set { _backMaterial = value; UpdateModel(); } }

        public void UpdateModel()
        {
            Model.Geometry = Tessellate();
            // With no Material set, the model gets DefaultMaterial, which is null in every class
            // here except TextVisual3D, so the mesh has no front material; HelixToolkit's
            // MeshElement3D instead gives Material a non-null default.
            Model.Material = Material ?? DefaultMaterial;
            Model.BackMaterial = BackMaterial;
            Content = Model;
        }

        protected void Changed() => UpdateModel();

        protected abstract MeshGeometry3D Tessellate();

        /// <summary>The material when none is set.</summary>
        protected virtual Material DefaultMaterial => null;
    }

    public class SphereVisual3D : MeshElement3D
    {
        private Point3D _center;
        private double _radius = 1;

        public Point3D Center { get => _center; set { _center = value; Changed(); } }
        public double Radius { get => _radius; set { _radius = value; Changed(); } }

        protected override MeshGeometry3D Tessellate()
        {
            var builder = new MeshBuilder();
            builder.AddSphere(Center, Radius);
            return builder.Mesh;
        }
    }

    public class PipeVisual3D : MeshElement3D
    {
        private Point3D _point1;
        private Point3D _point2 = new Point3D(0, 0, 10);
        private double _diameter = 1;
        private double _innerDiameter;

        public Point3D Point1 { get => _point1; set { _point1 = value; Changed(); } }
        public Point3D Point2 { get => _point2; set { _point2 = value; Changed(); } }
        public double Diameter { get => _diameter; set { _diameter = value; Changed(); } }
        public double InnerDiameter { get => _innerDiameter; set { _innerDiameter = value; Changed(); } }

        protected override MeshGeometry3D Tessellate()
        {
            var builder = new MeshBuilder();
            builder.AddPipe(Point1, Point2, Diameter, InnerDiameter);
            return builder.Mesh;
        }
    }

    public class BoxVisual3D : MeshElement3D
    {
        private Point3D _center;
        private double _length = 1, _width = 1, _height = 1;

        public Point3D Center { get => _center; set { _center = value; Changed(); } }
        public double Length { get => _length; set { _length = value; Changed(); } }
        public double Width { get => _width; set { _width = value; Changed(); } }
        public double Height { get => _height; set { _height = value; Changed(); } }

        protected override MeshGeometry3D Tessellate()
        {
            var builder = new MeshBuilder();
            builder.AddBox(Center, Length, Width, Height);
            return builder.Mesh;
        }
    }

    public class CubeVisual3D : MeshElement3D
    {
        private Point3D _center;
        private double _sideLength = 1;

        public Point3D Center { get => _center; set { _center = value; Changed(); } }
        public double SideLength { get => _sideLength; set { _sideLength = value; Changed(); } }

        protected override MeshGeometry3D Tessellate()
        {
            var builder = new MeshBuilder();
            builder.AddBox(Center, SideLength, SideLength, SideLength);
            return builder.Mesh;
        }
    }

    /// <summary>A rectangle in the xy plane around Origin: Length along x, Width along y, DivLength x DivWidth cells.</summary>
    public class RectangleVisual3D : MeshElement3D
    {
        private Point3D _origin;
        private double _length = 10, _width = 10;
        private int _divLength = 10, _divWidth = 10;

        public Point3D Origin { get => _origin; set { _origin = value; Changed(); } }
        public double Length { get => _length; set { _length = value; Changed(); } }
        public double Width { get => _width; set { _width = value; Changed(); } }
        public int DivLength { get => _divLength; set { _divLength = value; Changed(); } }
        public int DivWidth { get => _divWidth; set { _divWidth = value; Changed(); } }

        protected override MeshGeometry3D Tessellate()
        {
            var builder = new MeshBuilder();
            // The rectangle always lies along x and y here, whereas HelixToolkit's
            // RectangleVisual3D takes its orientation from its LengthDirection and Normal
            // properties.
            builder.AddRectangle(Origin, new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), Length, Width, DivLength, DivWidth);
            return builder.Mesh;
        }
    }

    /// <summary>Grid lines in the xy plane around Center: a line every MinorDistance in both directions, Thickness wide.</summary>
    public class GridLinesVisual3D : MeshElement3D
    {
        private Point3D _center;
        private double _length = 10, _width = 10, _majorDistance = 10, _minorDistance = 2.5, _thickness = 0.1;

        public Point3D Center { get => _center; set { _center = value; Changed(); } }
        public double Length { get => _length; set { _length = value; Changed(); } }
        public double Width { get => _width; set { _width = value; Changed(); } }
        public double MajorDistance { get => _majorDistance; set { _majorDistance = value; Changed(); } }
        public double MinorDistance { get => _minorDistance; set { _minorDistance = value; Changed(); } }
        public double Thickness { get => _thickness; set { _thickness = value; Changed(); } }

        protected override MeshGeometry3D Tessellate()
        {
            var builder = new MeshBuilder();
            // MajorDistance is used only as the step when MinorDistance is not positive, so major
            // lines look like all the others here, while HelixToolkit draws them distinctly.
            double step = MinorDistance > 0 ? MinorDistance : MajorDistance;
            if (step <= 0)
            {
                return builder.Mesh;
            }
            var left = new Point3D(Center.X - Length / 2, Center.Y - Width / 2, Center.Z);
            for (double x = 0; x <= Length + 1e-9; x += step)
            {
                builder.AddRectangle(new Point3D(left.X + x, Center.Y, Center.Z), new Vector3D(0, 1, 0), new Vector3D(1, 0, 0), Width, Thickness);
            }
            for (double y = 0; y <= Width + 1e-9; y += step)
            {
                builder.AddRectangle(new Point3D(Center.X, left.Y + y, Center.Z), new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), Length, Thickness);
            }
            return builder.Mesh;
        }
    }

    /// <summary>
    /// A text label: a plate of the text's size (Height per line, 0.6 Height per character) at Position, along
    /// TextDirection and UpDirection, in the Foreground brush. The stand-in draws no glyphs.
    /// </summary>
    public class TextVisual3D : MeshElement3D
    {
        private string _text;
        private Point3D _position;
        private double _height = 10;
        private Vector3D _textDirection = new Vector3D(1, 0, 0);
        private Vector3D _upDirection = new Vector3D(0, 0, 1);
        private Brush _foreground = Brushes.Black;

        public string Text { get => _text; set { _text = value; Changed(); } }
        public Point3D Position { get => _position; set { _position = value; Changed(); } }
        public double Height { get => _height; set { _height = value; Changed(); } }
        public Vector3D TextDirection { get => _textDirection; set { _textDirection = value; Changed(); } }
        public Vector3D UpDirection { get => _upDirection; set { _upDirection = value; Changed(); } }
        public Brush Foreground { get => _foreground; set { _foreground = value; Changed(); } }
        /// <summary>
        /// FontWeight and IsDoubleSided are only stored: setting them neither rebuilds nor changes
        /// the model, whereas in HelixToolkit both affect how the label is rendered.
        /// </summary>
        public FontWeight FontWeight { get; set; }
        public bool IsDoubleSided { get; set; }

        protected override Material DefaultMaterial => Foreground == null ? null : new DiffuseMaterial(Foreground);

        protected override MeshGeometry3D Tessellate()
        {
            var lines = (Text ?? "").Split('\n');
            double width = Height * 0.6 * lines.Max(l => l.Length);
            var builder = new MeshBuilder();
            var u = TextDirection;
            var v = UpDirection;
            if (u.Length > 0 && v.Length > 0 && width > 0)
            {
                u.Normalize();
                v.Normalize();
                builder.AddRectangle(Position, u, v, width, Height * lines.Length);
            }
            return builder.Mesh;
        }
    }
}
