using BelviLix.AutoDesign.Models.Data.Numerics;

namespace AutoDesign.Routing.Tests;

/// <summary>
/// Made-up geometry for the tests (millimetres).
/// </summary>
internal static class Spaces
{
    public static List<Vector2> Rect(double x0, double y0, double x1, double y1) =>
        new() { new(x0, y0), new(x1, y0), new(x1, y1), new(x0, y1) };

    public static Geometry Extrusion(List<Vector2> outline, double height = 2500) =>
        new() { ExtrusionData = new ExtrusionGeometryData { Outline = new Polygon2 { Vertices = outline }, Height = height } };

    /// <summary>
    /// The outline turned by the angle (degrees, counter-clockwise) around the origin.
    /// </summary>
    public static List<Vector2> Rotate(List<Vector2> outline, double degrees)
    {
        double a = degrees * System.Math.PI / 180;
        return outline.Select(p => new Vector2(p.X * System.Math.Cos(a) - p.Y * System.Math.Sin(a),
                                               p.X * System.Math.Sin(a) + p.Y * System.Math.Cos(a))).ToList();
    }
}
