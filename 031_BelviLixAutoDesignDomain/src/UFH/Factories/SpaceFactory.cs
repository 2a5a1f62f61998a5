using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using MathNet.Spatial.Units;

namespace BelviLix.AutoDesign.Domain.UFH.Factories
{
    /// <summary>
    /// Factory class for creating <see cref="Space"/> instances.
    /// </summary>
    public class SpaceFactory
    {
        /// <summary>
        /// Lazily created with no locking, so two threads reading Instance at the same moment can
        /// each build an instance.
        /// </summary>
        private static SpaceFactory _instance;

        public static SpaceFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SpaceFactory();
                }
                return _instance;
            }
        }


        /// <summary>
        ///     Creates a new instance of Space object with world coordinates saved for Polygon, PolygonGeometry, ICSs and Entry Point (ClosestPointOnSpace),
        ///     UFH Space has an arbitrary cs as origin(0,0,0) at translation point and rotated as received. All other conversions are based on this cs.
        /// </summary>
        /// <param name="wPolygon">Polygon area in world coordinates (Polygon has a cs world center origin(0,0,0)) </param>
        /// <param name="entryPt">Entry Point on Polygon space based on world coordinates(usually closestPointOnSpace) </param>
        /// <param name="coldWalls">Cold walls to receive</param>
        /// <param name="inWardDirections">Directions where wall normals point</param>
        /// <param name="desc">General description for translations.</param>
        /// <param name="cTranslation">A position where point (0,0,0) arbitrary cs should be placed. If empty, center of polygon bounds center is used.</param>
        /// <param name="cRotation">Rotation of canvas around the draw normal, translation point.</param>
        public Space FromWorldPolygon(Polygon wPolygon, IDouble2 entryPt, List<LineSegment3> coldWalls, List<Vector3> inWardDirections, string desc = "", IDouble2? cTranslation = null, double cRotation = 0)
        {
            //assemble polygon geometry into an arbitrary cs
            var polyBounds = wPolygon.GetBoundingRect();

            double cX = 0;
            double cY = 0;
            //arbitrary transformation center position
            if (cTranslation is not null)
            {
                //translation chosen
                cX = cTranslation.X;
                cY = cTranslation.Y;
            }
            else
            {
                //center of polygon bounds
                cX = (polyBounds.Item1.X + polyBounds.Item2.X) / 2;
                // Default center is the midpoint of the bounding rectangle, e.g. bounds (0,0) to
                // (10,4) give (5,2).
                cY = (polyBounds.Item1.Y + polyBounds.Item2.Y) / 2;
            }
            // The polygon geometry and the arbitrary cs below must use the same center and
            // rotation, or the walls, directions and entry point will not line up with the
            // geometry.
            var pGeo = PolygonGeometry.FromWorldPolygon(wPolygon, new Double3(cX, cY, 0), cRotation);
            var arbCs = GetArbitraryTransformation(cX, cY, cRotation);

            var SpaceEP = new Point3D(entryPt.X, entryPt.Y, 0);
            // World to local needs the inverse, because the arbitrary cs maps local coordinates
            // into world ones.
            var sEP = SpaceEP.TransformBy(arbCs.Invert());

            var cwallList = new List<LineSegment3>();

            var inWardsDirectionList = new List<Vector3>();

            // A null list gives an empty cold wall list rather than an error; Z is dropped and set
            // to 0.
            if (coldWalls != null)
            {
                foreach (var wc in coldWalls)
                {
                    var sc = wc;

                    var p0 = new Point3D(sc.StartPoint.X, sc.StartPoint.Y, 0).TransformBy(arbCs.Invert());
                    var p1 = new Point3D(sc.EndPoint.X, sc.EndPoint.Y, 0).TransformBy(arbCs.Invert());
                    var c = new LineSegment3(new Vector3(p0.X, p0.Y, 0), new Vector3(p1.X, p1.Y, 0));
                    cwallList.Add(c);
                }
            }

            if (inWardDirections != null)
            {
                foreach (var normalDirection in inWardDirections)
                {
                    // Directions are carried as Vector3D, so the translation does not apply and
                    // only the rotation is undone.
                    var dir = new Vector3D(normalDirection.X, normalDirection.Y, 0).TransformBy(arbCs.Invert());
                    var arbitraryTransformedDirection = new Vector3(dir.X, dir.Y, 0);
                    inWardsDirectionList.Add(arbitraryTransformedDirection);
                }
            }

            // The stored translation is the world center, while the entry point, walls and
            // directions are in the local frame.
            return new Space(pGeo, new Vector3(cX, cY, 0), new Vector3(sEP.X, sEP.Y, 0), cRotation, cwallList, inWardsDirectionList, desc);
        }

        /// <summary>
        /// Rotates about Z by the angle in degrees, then sets the translation, so a point maps from
        /// local to world by rotating first and moving second.
        /// </summary>
        private CoordinateSystem GetArbitraryTransformation(double x, double y, double angle)
        {
            var cs = new CoordinateSystem();

            // Define the rotation axis (Z-axis in this case)
            var axis = new Vector3D(0, 0, 1).Normalize();

            // Define the rotation angle in degrees
            var angle1 = Angle.FromDegrees(angle);

            // Apply rotation to the coordinate system
            cs = cs.RotateCoordSysAroundVector(axis, angle1);

            // Define the translation vector
            var translationVector = new Vector3D(x, y, 0);

            // Apply translation to the coordinate system
            cs = cs.SetTranslation(translationVector);

            return cs;
        }
    }
}
