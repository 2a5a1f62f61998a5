/*
 * Builds a Space model from a polygon given in world coordinates and returns it in a local
 * coordinate frame. The local origin is either the supplied translation or the centre of the
 * polygon's bounding rectangle. When cold walls are given, the supplied rotation is first turned
 * by quarter turns, depending on which rotated axis each wall's negated inward direction lies
 * closest to; with more than two walls, only the best adjacent pair is used. The rotation must be
 * final before GetArbitraryTransformation builds the coordinate system, because the polygon, entry
 * point, walls and directions are all mapped through that system's inverse. Instance hands out one
 * shared factory.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Models;
using MathNet.Spatial.Euclidean;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Factories
{
    /// <summary>
    /// Factory class for the Space class used by the UFH calcs and db logic.
    /// </summary>
    public class SpaceFactory
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the first read of Instance.
        /// </summary>
        private static SpaceFactory _instance;
        /// <summary>
        /// Gives the same factory object on every read after the first, which creates it.
        /// </summary>
        public static SpaceFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SpaceFactory();
                }

                // Every later read skips the creation and returns the stored object.
                return _instance;
            }
        }

        /// <summary>
        /// Method for creating a Space model from WORLD COORDINATE system input. Also returns a coord
        /// system transformation used in converting between local coordinate system and the world 
        /// coordinate system.
        /// </summary>                                        
        /// <param name="wPolygon">Polygon of the Space in world coordinates</param>
        /// <param name="entryPt">Space entry point in world coordinate system</param>        
        /// <param name="coldWalls">Cold walls</param>                                
        /// <param name="inWardDirections">Inward direction in world coordinate system</param>
        /// <param name="desc">Space description</param>
        /// <param name="cTranslation">CoordSystem center translation</param>
        /// <param name="cRotation">CoordSystem rotation</param>        
        /// <returns></returns>
        public Space FromWorldPolygon(Polygon wPolygon, IDouble2 entryPt, List<LineSegment3> coldWalls, List<Vector3> inWardDirections, string desc = "", IDouble2 cTranslation = null, double cRotation = 0)
        {
            // Calculate LCS translation vector from parameter or as polygon bounding box center point            
            (Vector3 min, Vector3 max) = wPolygon.GetBoundingRect();

            // Both branches below overwrite these zeros, so the zero value never reaches the
            // result.
            double cX = 0;
            double cY = 0;

            // A supplied translation wins. Otherwise the centre of the bounding box is used; for
            // example, min (0,0) and max (10,4) give a centre of (5,2).
            if (cTranslation != null)
            {
                cX = cTranslation.X;
                cY = cTranslation.Y;
            }
            else
            {
                cX = (min.X + max.X) / 2;
                cY = (min.Y + max.Y) / 2;
            }


            /* START - COMMON COOLING PIPE PLACEMENT RULES LOGIC APPLIED TO LCS POLYGONS */
            if (coldWalls != null)
            {
                // Constrain to the two adjacent cold walls with the largest combined length
                if (coldWalls.Count > 2)
                {
                    // Because maxLength starts at 0, a pair only replaces the default when its
                    // combined length is positive. If every wall has zero length, maxIdx stays 0.
                    double maxLength = 0;
                    int maxIdx = 0;

                    // Checks each adjacent pair (idx, idx+1) and keeps the first pair with the
                    // highest sum, since the test is strictly greater. For example, lengths 3, 5
                    // and 4 give sums 8 and 9, so walls 1 and 2 are kept.
                    for (int idx = 0; idx < coldWalls.Count - 1; idx++)
                    {
                        double length = coldWalls[idx].Length() + coldWalls[idx + 1].Length();
                        if (length > maxLength)
                        {
                            maxLength = length;
                            maxIdx = idx;
                        }
                    }

                    // The same index range is cut from inWardDirections, so both lists must be
                    // aligned by index, and inWardDirections needs at least maxIdx+2 entries or
                    // GetRange throws.
                    coldWalls = coldWalls.GetRange(maxIdx, 2);
                    inWardDirections = inWardDirections.GetRange(maxIdx, 2);
                }

                // Single space outer cold wall logic
                if (coldWalls.Count == 1)
                {
                    // Set inward direction
                    Vector3 inward = inWardDirections[0] * -1;

                    // Rotation matrix
                    RotationMatrix3 rotationMatrix = new RotationMatrix3(cRotation * System.Math.PI / 180.0, new Vector3(0, 0, 1));

                    // Unit vectors directions
                    var x_Direction = new Vector3(1, 0, 0);
                    // The four unit axes, in the order Right, Up, Left, Down, give the four
                    // candidate directions.
                    var y_Direction = new Vector3(0, 1, 0);
                    var negX_Direction = new Vector3(-1, 0, 0);
                    var negY_Direction = new Vector3(0, -1, 0);

                    // Turning the axes by the current cRotation makes the direction test relative
                    // to the rotation passed in, not to the world axes.
                    x_Direction.RotateRotationMatrix(rotationMatrix);
                    y_Direction.RotateRotationMatrix(rotationMatrix);
                    negX_Direction.RotateRotationMatrix(rotationMatrix);
                    negY_Direction.RotateRotationMatrix(rotationMatrix);

                    // The largest dot product picks the axis closest to the negated inward vector.
                    // For example, with cRotation 0 and a negated inward of (0.9, 0.1), the scores
                    // are Right 0.9, Up 0.1, Left -0.9 and Down -0.1, so Right is chosen.
                    // OrderByDescending is stable, so a tie goes to the earlier entry in list
                    // order.
                    var dir = new List<(Direction, double)> { (Direction.Right, inward.DotProduct(x_Direction)), (Direction.Up, inward.DotProduct(y_Direction)), (Direction.Left, inward.DotProduct(negX_Direction)), (Direction.Down, inward.DotProduct(negY_Direction)) };

                    // Get main direction
                    switch (dir.OrderByDescending(t => t.Item2).Select(t => t.Item1).FirstOrDefault())
                    {
                        // Each direction adds a fixed quarter-turn multiple: Right adds 180, Up
                        // adds 270, Down adds 90 and Left adds nothing.
                        case Direction.Right:
                            cRotation = cRotation + 180;
                            break;
                        case Direction.Up:
                            cRotation = cRotation + 270;
                            break;
                        case Direction.Down:
                            cRotation = cRotation + 90;
                            break;
                        case Direction.Left:
                            // Within angle range no need to alter calculated rotation
                            break;
                    }

                    // The angle is wrapped by at most one turn, and exactly 360 or -360 is kept.
                    // For example, 350 + 90 = 440 becomes 80.
                    if (cRotation > 360)
                        cRotation = cRotation - 360;

                    if (cRotation < -360)
                        cRotation = cRotation + 360;

                }
                // Two wall space in corner logic
                else if (coldWalls.Count == 2)
                {
                    // Check if the cold walls mid point is not within the space
                    bool still_negative = false;
                    // The wall pair comes from adjacent entries, so this averages the first wall's
                    // start and the second wall's end. For walls (0,0)-(4,0) and (4,0)-(4,3), the
                    // result is (2,1.5).
                    var mid_point = (coldWalls[0].StartPoint + coldWalls[1].EndPoint) * 0.5;

                    // Duplicate vertices are removed before the polyline is built for the inside
                    // test. A midpoint outside the polygon sets still_negative and sends the
                    // rotation to the second table.
                    var polygon = new PolyLine3(wPolygon.GetPoints().DistinctPoints().ToList(), true);
                    bool is_point_in_space = polygon.IsInsidePolygon(mid_point);
                    if (!is_point_in_space)
                    {
                        still_negative = true;
                    }

                    // Both inward vectors are negated before scoring, just as in the single-wall
                    // case.
                    Vector3 inward = inWardDirections[0] * -1;
                    Vector3 inward_other = inWardDirections[1] * -1;

                    // Rotation matrix
                    RotationMatrix3 rotationMatrix = new RotationMatrix3(cRotation * System.Math.PI / 180.0, new Vector3(0, 0, 1));

                    // Unit vectors directions
                    var x_Direction = new Vector3(1, 0, 0);
                    var y_Direction = new Vector3(0, 1, 0);
                    var negX_Direction = new Vector3(-1, 0, 0);
                    var negY_Direction = new Vector3(0, -1, 0);

                    x_Direction.RotateRotationMatrix(rotationMatrix);
                    y_Direction.RotateRotationMatrix(rotationMatrix);
                    negX_Direction.RotateRotationMatrix(rotationMatrix);
                    negY_Direction.RotateRotationMatrix(rotationMatrix);

                    // Both walls are scored against the same rotated axes, so de and de_other can
                    // be compared as a pair.
                    var dir = new List<(Direction, double)> { (Direction.Right, inward.DotProduct(x_Direction)), (Direction.Up, inward.DotProduct(y_Direction)), (Direction.Left, inward.DotProduct(negX_Direction)), (Direction.Down, inward.DotProduct(negY_Direction)) };
                    var dir_other = new List<(Direction, double)>();

                    dir_other.Add((Direction.Right, inward_other.DotProduct(x_Direction)));
                    dir_other.Add((Direction.Up, inward_other.DotProduct(y_Direction)));
                    dir_other.Add((Direction.Left, inward_other.DotProduct(negX_Direction)));
                    dir_other.Add((Direction.Down, inward_other.DotProduct(negY_Direction)));

                    // de is the closest axis for the first wall and de_other the closest for the
                    // second. Each of the tables below looks up the pair.
                    Direction de = dir.OrderByDescending(t => t.Item2).Select(t => t.Item1).FirstOrDefault();
                    Direction de_other = dir_other.OrderByDescending(t => t.Item2).Select(t => t.Item1).FirstOrDefault();

                    // Logic only for half step offset corners
                    if (!still_negative)
                    {
                        // Midpoint inside: Right+Up and Up+Right add 270, Right+Down and
                        // Down+Right subtract 180, and Left+Down and Down+Left add 90. Any other
                        // pair leaves the angle unchanged.
                        if (de == Direction.Right)
                        {
                            // "Bad" side
                            if (de_other == Direction.Up)
                            {
                                cRotation = cRotation + 270;
                            }
                            else if (de_other == Direction.Down)
                            {
                                cRotation = cRotation - 180;
                            }
                        }
                        else if (de == Direction.Up)
                        {
                            // "Bad" side
                            if (de_other == Direction.Right)
                            {
                                cRotation = cRotation + 270;
                            }
                            else if (de_other == Direction.Left)
                            {
                            }
                        }
                        else if (de == Direction.Left)
                        {
                            // "Bad" side
                            if (de_other == Direction.Down)
                            {
                                cRotation = cRotation + 90;
                            }
                            else if (de_other == Direction.Up)
                            {
                            }
                        }
                        else
                        {
                            // "Bad" side
                            if (de_other == Direction.Right)
                            {
                                cRotation = cRotation - 180;
                            }
                            else if (de_other == Direction.Left)
                            {
                                cRotation = cRotation + 90;
                            }
                        }
                    }
                    // Logic only for half step offset corners
                    else
                    {
                        // Midpoint outside: Right+Up and Up+Right subtract 270, Left+Down and
                        // Down+Left subtract 90, and Left+Up subtracts 180. Any other pair leaves
                        // the angle unchanged.
                        if (de == Direction.Right)
                        {
                            if (de_other == Direction.Up)
                            {
                                cRotation = cRotation - 270;
                            }
                        }
                        else if (de == Direction.Up)
                        {
                            if (de_other == Direction.Right)
                            {
                                cRotation = cRotation - 270;
                            }
                        }
                        else if (de == Direction.Left)
                        {
                            if (de_other == Direction.Down)
                            {
                                cRotation = cRotation - 90;
                            }
                            else if (de_other == Direction.Up)
                            {
                                cRotation = cRotation - 180;
                            }
                        }
                        else
                        {
                            if (de_other == Direction.Left)
                            {
                                cRotation = cRotation - 90;
                            }
                        }
                    }

                    // This is the same single-turn wrap as in the one-wall branch, applied to the
                    // corner result.
                    if (cRotation > 360)
                        cRotation = cRotation - 360;

                    if (cRotation < -360)
                        cRotation = cRotation + 360;
                }
            }
            /* END - COMMON COOLING PIPE PLACEMENT RULES LOGIC APPLIED TO LCS POLYGONS */

            PolygonGeometry lPolygon = PolygonGeometry.FromWorldPolygon(wPolygon, new Double3(cX, cY, 0), cRotation);

            // Get coord system transformation
            CoordinateSystem coordSys = GetArbitraryTransformation(cX, cY, cRotation);

            // Transform entry point
            var entryPtLCS = new Point3D(entryPt.X, entryPt.Y, 0).TransformBy(coordSys.Invert());

            // These lists stay empty, rather than null, when coldWalls or inWardDirections is
            // null, so Space always receives lists.
            var localColdWalls = new List<LineSegment3>();
            var inWardList = new List<Vector3>();

            if (coldWalls != null)
            {
                foreach (var cWall in coldWalls)
                {
                    // When more than two walls were given, this loop only sees the trimmed pair
                    // selected above.
                    var cWallNon = cWall;

                    // Each endpoint is mapped from world to local with the inverted system, and Z
                    // is forced to 0.
                    Point3D s_wp = new Point3D(cWallNon.StartPoint.X, cWallNon.StartPoint.Y, 0).TransformBy(coordSys.Invert());
                    Point3D e_wp = new Point3D(cWallNon.EndPoint.X, cWallNon.EndPoint.Y, 0).TransformBy(coordSys.Invert());

                    localColdWalls.Add(new LineSegment3(new Vector3(s_wp.X, s_wp.Y, 0), new Vector3(e_wp.X, e_wp.Y, 0)));
                }
            }

            if (inWardDirections != null)
            {
                foreach (var inW in inWardDirections)
                {
                    // Directions go through the same inverted system as the walls, so both end up
                    // in one local frame.
                    Vector3D w = new Vector3D(inW.X, inW.Y, 0);

                    Vector3D lw = w.TransformBy(coordSys.Invert());

                    inWardList.Add(new Vector3(lw.X, lw.Y, 0));
                }
            }


            // Space stores the world-space origin (cX, cY) and the final cRotation together with
            // the local geometry, so the world-to-local mapping can be rebuilt from them.
            return new Space(lPolygon, new Vector3(cX, cY, 0), new Vector3(entryPtLCS.X, entryPtLCS.Y, 0), cRotation, localColdWalls, inWardList, desc);
        }

        /// <summary>
        /// Returns a coordinate system rotated anticlockwise around the Z-axis and translated to the given point.  
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="angle">Rotation angle in degrees</param>
        /// <returns></returns>
        private CoordinateSystem GetArbitraryTransformation(double x, double y, double angle)
        {
            // The default CoordinateSystem serves as the identity starting point.
            CoordinateSystem coordSys = new CoordinateSystem();

            //Rotation around the Z-axis
            var unityAxis = new Vector3D(0, 0, 1).Normalize();
            // The caller's angle is in degrees and is converted here with Angle.FromDegrees.
            var rotAngle = MathNet.Spatial.Units.Angle.FromDegrees(angle);

            // The rotation is applied first and the translation set afterwards, so the origin ends
            // up at (x, y) whatever the angle.
            CoordinateSystem newCoordSys = coordSys.RotateCoordSysAroundVector(unityAxis, rotAngle);

            //translation to x,y coordinate
            var translation = new Vector3D(x, y, 0);

            // For example, with angle 90 and (x, y) = (5, 2), the local X axis lies along world
            // +Y, and the inverse maps world (5,2) to the local origin.
            var translatedCoordSys = newCoordSys.SetTranslation(translation);

            return translatedCoordSys;
        }
    }
}
