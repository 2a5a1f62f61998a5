using BelviLix.AutoDesign.Models.Data.Numerics;

namespace BelviLix.AutoDesign.Models.Extensions.Data.Numerics
{
    public static class AngleExtensions
    {
        /// <summary>
        /// Returns the coordinate system whose axes are turned by the angle, so that points expressed
        /// in it appear rotated by the angle the other way: clockwise when clockwise is true.
        /// </summary>
        public static CoordinateSystem2D ToCoordinateSystem2D(this Angle angle, bool clockwise = true)
        {
            var radians = clockwise ? angle.ValueInRadians : -angle.ValueInRadians;
            var cos = System.Math.Cos(radians);
            var sin = System.Math.Sin(radians);

            return new CoordinateSystem2D(new Vector2(cos, sin), new Vector2(-sin, cos));
        }
    }
}
