using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Extensions;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using BelviLix.AutoDesign.Models.Extensions.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Numerics;
using BelviLix.AutoDesign.Models.Preparations.Enums;
using BelviLix.AutoDesign.Models.Preparations.Interfaces.Services;
using BelviLix.AutoDesign.Models.Preparations.Models;

namespace BelviLix.AutoDesign.Models.Preparations.Services
{
    /// <inheritdoc/>
    public class SpaceOrientationService : ISpaceOrientationService
    {
        #region ISpaceOrientationService members

        /// <inheritdoc />
        public void RotateParameter(IMADParameter parameter, IAngle angle, bool clockwise = true)
        {
            OrientateParameterTo(parameter as MADParameter, ((Angle)angle).ToCoordinateSystem2D(clockwise));
        }

        /// <inheritdoc />
        public void FlipParameterVertically(IMADParameter parameter)
        {
            // Negating the y axis mirrors the shape across the x axis.
            OrientateParameter(parameter, new CoordinateSystem2D(new Vector2(1f, 0f), new Vector2(0f, -1f)));
        }

        /// <inheritdoc />
        public void FlipParameterHorizontally(IMADParameter parameter)
        {
            // Negating the x axis mirrors the shape across the y axis.
            OrientateParameter(parameter, new CoordinateSystem2D(new Vector2(-1f, 0f), new Vector2(0f, 1f)));
        }

        /// <inheritdoc />
        public Math.Interfaces.Geometry.ICoordinateSystem2D? OrientateParameter(IMADParameter parameter, OrientationReference orientationRef)
        {
            return OrientateParameter(parameter as MADParameter, orientationRef);
        }

        /// <inheritdoc />
        public void OrientateParameter(IMADParameter parameter, Math.Interfaces.Geometry.ICoordinateSystem2D system)
        {
            OrientateParameterTo(parameter as MADParameter, system as CoordinateSystem2D);
        }

        public void OrientateResult(IMADResult result, Math.Interfaces.Geometry.ICoordinateSystem2D system)
        {
            OrientateResult(result as MADResult, system as CoordinateSystem2D);
        }

        public bool IsValidNonDefaultCoordinateSystem(Math.Interfaces.Geometry.ICoordinateSystem2D system)
        {
            if (system == null)
            {
                return false;
            }

            if (system.XAxis == null || system.YAxis == null)
            {
                return false;
            }

            // A zero-length axis cannot form a coordinate system.
            if (system.XAxis.X == 0 && system.XAxis.Y == 0 ||
                system.YAxis.X == 0 && system.YAxis.Y == 0)
            {
                return false;
            }

            // The exact identity system needs no work, so it counts as non-default only when it
            // differs from it.
            if (system.XAxis.X == 1 && system.XAxis.Y == 0 &&
                system.YAxis.X == 0 && system.YAxis.Y == 1)
            {
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Re-orientates given routing parameter to match a suitable plane
        /// </summary>
        /// <param name="parameter">Routing parameter to handle.</param>
        /// <param name="orientationRef">Reference geometry used for orientation.</param>
        /// <returns>Re-orientation applied to the parameter</returns>
        public CoordinateSystem2D OrientateParameter(MADParameter parameter, OrientationReference orientationRef)
        {
            var space = parameter?.Space;
            if (space == null)
            {
                throw new ArgumentNullException("parameter.Space");
            }

            // An existing system in the route options takes priority over searching for one. This
            // keeps a parameter that was already oriented from being re-analysed in its turned
            // geometry.
            var reorientation = parameter?.Options?.RouteOptions?.CoordinateSystem2D ?? FindOptimalCoordinateSystem(space, orientationRef);
            if (reorientation == null)
            {
                throw new ArgumentException("Unable to get a valid coordinate system for given space.", "parameter.Space");
            }

            if (DoesRequireOrientation(reorientation))
            {
                OrientateParameterTo(parameter, reorientation);
            }
            else
            {
                // The identity system is returned when no change was applied, so callers can
                // always pass the result back to OrientateResult.
                reorientation = new CoordinateSystem2D(new Vector2(1f, 0f), new Vector2(0f, 1f));
            }

            return reorientation;
        }

        /// <summary>
        /// Orientates the whole given parameter the the given coordinate system.
        /// </summary>
        /// <param name="parameter">Parameter to be orientated.</param>
        /// <param name="system">Destination coordinate system for the parameter.</param>
        /// <exception cref="ArgumentNullException">If the <see cref="parameter"/> or <see cref="system"/> are null.</exception>
        public CoordinateSystem2D OrientateParameterTo(MADParameter parameter, CoordinateSystem2D system)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (system == null)
            {
                throw new ArgumentNullException(nameof(system));
            }

            // Options and space are transformed with the same system, so start points stay
            // consistent with the rooms and obstacles.
            OrientateOptionsTo(parameter.Options, system);
            OrientateSpaceTo(parameter.Space, system);

            // The applied system is stored so that later calls reuse it instead of searching
            // again.
            parameter.Options.RouteOptions.CoordinateSystem2D = system;
            return system;
        }

        /// <summary>
        /// Orientate given options to the coordinate system.
        /// </summary>
        /// <param name="options">Options to orientate.</param>
        /// <param name="system">Coordinate system to orientate the space to.</param>
        public void OrientateOptionsTo(Options options, CoordinateSystem2D system)
        {
            OrientateRouteOptionsTo(options.RouteOptions, system);
        }

        /// <summary>
        /// Handles the route options start list by moving the positions according to 
        /// the given orientation.
        /// </summary>
        /// <param name="options">Route options that contains the starting points.</param>
        /// <param name="system">Coordinate system to orientate the space to.</param>
        public void OrientateRouteOptionsTo(RouteOptions options, CoordinateSystem2D system)
        {
            for (var i = 0; i < options.StartList.Count; i++)
            {
                OrientateRoutePointTo(options.StartList[i], system);
            }
        }

        /// <summary>
        /// Re-orientates given routing space to match a suitable plane.
        /// </summary>
        /// <param name="space">Space to re-orientate.</param>
        /// <param name="orientationRef">Reference geometry used for orientation.</param>
        /// <returns>Re-orientation applied to the space.</returns>
        /// <exception cref="ArgumentNullException">If the given <see cref="space"/> is null.</exception>
        public CoordinateSystem2D OrientateSpace(Space space, OrientationReference orientationRef)
        {
            if (space == null)
            {
                throw new ArgumentNullException(nameof(space));
            }

            var reorientation = FindOptimalCoordinateSystem(space, orientationRef);
            if (DoesRequireOrientation(reorientation))
            {
                OrientateSpaceTo(space, reorientation);
            }
            else
            {
                reorientation = new CoordinateSystem2D(new Vector2(1f, 0f), new Vector2(0f, 1f));
            }

            return reorientation;
        }

        /// <summary>
        /// Orientates the whole given space the the given coordinate system.
        /// </summary>
        /// <param name="space">Space to handle.</param>
        /// <param name="system">Coordinate system to orientate the space to.</param>
        /// <exception cref="ArgumentNullException">If the <see cref="space"/> or the <see cref="system"/> is null.</exception>
        public void OrientateSpaceTo(Space space, CoordinateSystem2D system)
        {
            if (space == null)
            {
                throw new ArgumentNullException(nameof(space));
            }

            if (system == null)
            {
                throw new ArgumentNullException(nameof(system));
            }

            foreach (var room in space.Rooms)
            {
                OrientateRoomTo(room, system);
            }

            foreach (var obstacle in space.Obstacles)
            {
                OrientateObstacleTo(obstacle, system);
            }

            foreach (var terminal in space.Terminals)
            {
                OrientateTerminalTo(terminal, system);
            }
        }

        /// <summary>
        /// Orientates the whole room the the given coordinate system.
        /// </summary>
        /// <param name="room">Room to handle.</param>
        /// <param name="system">Coordinate system to orientate the space to.</param>
        public void OrientateRoomTo(Room room, CoordinateSystem2D system)
        {
            OrientateGeometryTo(room.Geometry, system);
        }

        /// <summary>
        /// Orientates the whole obstacle the the given coordinate system.
        /// </summary>
        /// <param name="obstacle">Obstacle to handle.</param>
        /// <param name="system">Coordinate system to orientate the space to.</param>
        public void OrientateObstacleTo(Obstacle obstacle, CoordinateSystem2D system)
        {
            OrientateGeometryTo(obstacle.Geometry, system);
        }

        /// <summary>
        /// Orientates the whole terminal the the given coordinate system.
        /// </summary>
        /// <param name="terminal">Terminal to handle.</param>
        /// <param name="system">Coordinate system to orientate the space to.</param>
        public void OrientateTerminalTo(Terminal terminal, CoordinateSystem2D system)
        {
            OrientateGeometryTo(terminal.Geometry, system);
            foreach (var connection in terminal.ConnectionPoints)
            {
                OrientateConnectionPointTo(connection, system);
            }
        }

        public void OrientateConnectionPointTo(ConnectionPoint connection, CoordinateSystem2D system)
        {
            connection.Position = OrientateVector3To(connection.Position, system);
            connection.Direction = OrientateVector3To(connection.Direction, system);
        }

        /// <summary>
        /// Orientates the whole geometry the the given coordinate system.
        /// </summary>
        /// <param name="geometry">Geometry to orientate.</param>
        /// <param name="system">Coordinate system to orientate the geometry to.</param>
        /// <exception cref="NotSupportedException">If the geometry is of a type that is not supported.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If geometry has an invalid geometry type.</exception>
        public void OrientateGeometryTo(Data.Numerics.Geometry geometry, CoordinateSystem2D system)
        {
            switch (geometry.Type)
            {
                // Only the extrusion outline is transformed; the extrusion's height data is not
                // touched.
                case BelviLix.AutoDesign.Models.Enums.GeometryType.Extrusion:
                    OrientateExtrusionGeometryDataTo(geometry.Data as ExtrusionGeometryData, system);
                    break;
                case BelviLix.AutoDesign.Models.Enums.GeometryType.Mesh:
                case BelviLix.AutoDesign.Models.Enums.GeometryType.Line:
                case BelviLix.AutoDesign.Models.Enums.GeometryType.Brep:
                    throw new NotSupportedException($"Re-orienting the given geometry type ({geometry.Type.ToString()}) is not yet supported.");
                // A geometry with no data is left as it is.
                case BelviLix.AutoDesign.Models.Enums.GeometryType.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Orientates the ExtrusionGeometryData to the given coordinate system.
        /// </summary>
        /// <param name="data">Geometry data to transform.</param>
        /// <param name="system">Coordinate system to orientate the geometry to.</param>
        public void OrientateExtrusionGeometryDataTo(ExtrusionGeometryData data, CoordinateSystem2D system)
        {
            OrientatePolygon2To(data.Outline, system);
        }

        /// <summary>
        /// Orientates the outline to the given coordinate system.
        /// </summary>
        /// <param name="polygon">Polygon to transform.</param>
        /// <param name="system">Coordinate system to orientate the polygon to.</param>
        public void OrientatePolygon2To(Data.Numerics.Polygon2 polygon, CoordinateSystem2D system)
        {
            for (var i = 0; i < polygon.Vertices.Count; i++)
            {
                polygon.Vertices[i] = OrientateVector2To(polygon.Vertices[i], system);
            }
        }

        /// <summary>
        /// Changes the given vector towards the given 2D coordinate system.
        /// </summary>
        /// <param name="vector">Vector to re-orientate.</param>
        /// <param name="system">Coordinate system used as a base for current vector.</param>
        /// <returns>New vector that is orientated to the new <paramref name="system"/>.</returns>
        /// <exception cref="ArgumentException">If coordinate axis length is zero or the axes are parallel.</exception>
        public Vector2 OrientateVector2To(Vector2 vector, CoordinateSystem2D system)
        {
            // Expresses the vector in the given axes by solving vector = xPos*XAxis + yPos*YAxis;
            // each branch below drops the terms whose axis component is near zero, so no division
            // by a near-zero component happens.
            var isXZero1 = system.XAxis.X.IsAlmostEqual(0);
            var isXZero2 = system.XAxis.Y.IsAlmostEqual(0);
            var isYZero1 = system.YAxis.X.IsAlmostEqual(0);
            var isYZero2 = system.YAxis.Y.IsAlmostEqual(0);

            if ((isXZero1 && isXZero2) || (isYZero1 && isYZero2))
            {
                throw new ArgumentException($"Coordinate system axis cannot be zero length!");
            }

            double xPos = 0, yPos = 0;

            if (!isXZero1)
            {
                if (!isXZero2)
                {
                    if (!isYZero1)
                    {
                        if (!isYZero2)
                        {
                            // General case with all four components nonzero. Example: XAxis (1,1),
                            // YAxis (-1,1), vector (0,2) gives yPos = (2 - 0)/(1 - (-1)) = 1 and
                            // xPos = 0 + 1 = 1, so 1*(1,1) + 1*(-1,1) = (0,2).
                            yPos = ((vector.Y / system.YAxis.Y) - vector.X * system.XAxis.Y / (system.XAxis.X * system.YAxis.Y)) / (1 - (system.YAxis.X * system.XAxis.Y) / (system.XAxis.X * system.YAxis.Y));
                            xPos = (vector.X/system.XAxis.X) - yPos * (system.YAxis.X / system.XAxis.X);
                        }
                        else
                        {
                            // YAxis is along x only, so the y component of the vector comes from
                            // XAxis alone and xPos follows directly from vector.Y.
                            yPos = vector.X / system.YAxis.X - (vector.Y * system.XAxis.X / (system.XAxis.Y * system.YAxis.X));
                            xPos = (vector.Y / system.XAxis.Y);
                        }
                    }
                    else
                    {
                        // YAxis is along y only, so the x component comes from XAxis alone and
                        // xPos follows directly from vector.X.
                        yPos = vector.Y / system.YAxis.Y - (vector.X * (system.XAxis.Y / system.YAxis.Y)) / system.XAxis.X;
                        xPos = vector.X / system.XAxis.X;
                    }
                }
                else
                {
                    if (!isYZero1)
                    {
                        if (!isYZero2)
                        {
                            // XAxis is along x only, so vector.Y is carried by YAxis alone.
                            xPos = vector.X / system.XAxis.X - (vector.Y * system.YAxis.X / (system.YAxis.Y * system.XAxis.X));
                            yPos = vector.Y / system.YAxis.Y;
                        }
                        else
                        {
                            // Both axes lie along x, which makes them parallel; the vector cannot
                            // be expressed in them.
                            throw new ArgumentException($"Invalid coordinate system X: ({system.XAxis.X}, {system.XAxis.Y}), Y: ({system.YAxis.X}, {system.YAxis.Y}) for orientation.");
                        }
                    }
                    else
                    {
                        // Both axes are aligned with x and y, so each coordinate is a plain
                        // division, which also handles flips such as XAxis (-1,0).
                        yPos = vector.Y / system.YAxis.Y;
                        xPos = vector.X / system.XAxis.X;
                    }
                }
            }
            else
            {
                if (!isYZero1)
                {
                    if (!isYZero2)
                    {
                        // XAxis is along y only, so vector.X is carried by YAxis alone.
                        xPos = vector.Y / system.XAxis.Y - (vector.X * system.YAxis.Y / (system.YAxis.X * system.XAxis.Y));
                        yPos = vector.X / system.YAxis.X;
                    }
                    else
                    {
                        // Axes are swapped: XAxis lies along y and YAxis along x.
                        yPos = vector.X / system.YAxis.X;
                        xPos = (vector.Y / system.XAxis.Y);
                    }
                }
                else
                {
                    // Both axes lie along y, which makes them parallel.
                    throw new ArgumentException($"Invalid coordinate system X: ({system.XAxis.X}, {system.XAxis.Y}), Y: ({system.YAxis.X}, {system.YAxis.Y}) for orientation.");
                }
            }

            return new Vector2(xPos, yPos);
        }

        /// <summary>
        /// Changes the given vector towards the given 2D coordinate system.
        /// </summary>
        /// <param name="vector">Vector to re-orientate.</param>
        /// <param name="system">Coordinate system used as a base for current vector.</param>
        /// <returns>New vector that is orientated to the new <paramref name="system"/>.</returns>
        /// <exception cref="ArgumentException">If coordinate axis length is zero.</exception>
        public Vector3 OrientateVector3To(Vector3 vector, CoordinateSystem2D system)
        {
            // Only x and y are remapped; Z passes through unchanged, since the system is 2D.
            var base2DVector = vector.To2D();
            base2DVector = OrientateVector2To(base2DVector, system);
            return new Vector3(base2DVector.X, base2DVector.Y, vector.Z);
        }

        /// <summary>
        /// Finds the optimal 2D coordinate system for given space.
        /// </summary>
        /// <param name="space">Space to handle.</param>
        /// <param name="orientationRef">Reference geometry used for orientation.</param>
        /// <returns>Optimal coordinate system used to orientate the space side by side with x and y axis.</returns>
        public CoordinateSystem2D FindOptimalCoordinateSystem(Space space, OrientationReference orientationRef)
        {
            var polygons = GetReferencePolygons(space, orientationRef);
            var vector = FindOptimalXDirection(polygons);
            var xDir = new Vector2(vector.X, vector.Y);
            // YAxis is XAxis turned 90 degrees counter-clockwise, which keeps the system
            // right-handed and orthonormal for a unit XAxis.
            var yDir = new Vector2(-xDir.Y, xDir.X);
            return new CoordinateSystem2D { XAxis = xDir, YAxis = yDir };
        }

        private List<IPolygon2> GetReferencePolygons(Space space, OrientationReference orientationRef)
        {
            var result = new List<IPolygon2>();
            if (orientationRef == OrientationReference.ExternalWalls || orientationRef == OrientationReference.ExternalWalls_FallbackRooms)
            {
                result.AddRange(space.Obstacles.Where(obs => obs.Type == BelviLix.AutoDesign.Models.Enums.ObstacleType.ExternalWall)
                    .Select(obs => obs.Geometry.GetOutline()));
            }

            // Rooms are used when there are no external walls, or always in addition to walls for
            // the fallback mode.
            if (result.Count == 0 || orientationRef == OrientationReference.ExternalWalls_FallbackRooms)
            {
                result.AddRange(space.Rooms.Select(r => r.GetOutline()));
            }

            return result;
        }

        public IVector2<double> FindOptimalXDirection(List<IPolygon2> polygons)
        {
            if (polygons == null || !polygons.Any())
            {
                throw new InvalidOperationException("No suitable geometry available");
            }

            // Collect main line directions. Weight them according to length.
            var directions = new List<WeightedDirection>();
            foreach (var polygon in polygons)
            {
                IVector2<double>? firstPoint = null;
                IVector2<double>? previousPoint = null;

                foreach (var point in polygon.Vertices)
                {
                    if (previousPoint != null)  // We have a second point => a line to examine
                    {
                        AddDirection(directions, previousPoint, point);
                    }
                    else
                    {
                        firstPoint = point;
                    }

                    previousPoint = point;
                }

                // Add the last line
                AddDirection(directions, previousPoint, firstPoint);
            }

            // Split directions to 180 sectors (+/- 1 angle)
            var sectors = new Dictionary<int, List<WeightedDirection>>();
            foreach (var direction in directions)
            {
                // Truncates toward zero so that, for example, 44.9 degrees falls in sector 44.
                // Each direction then also counts for the two neighbouring sectors, which lets
                // near-parallel edges on either side of a whole degree add up together.
                var angle = (int)System.Math.Round(direction.Angle!.Value, MidpointRounding.ToZero);
                for (var i = -1; i <= 1; i++)
                {
                    var offsetAngle = angle + i;
                    // Angles are limited to 0..180 by AddDirection, so -1 and 181 are skipped and
                    // no wrap-around between 0 and 180 is applied.
                    if (offsetAngle >= 0 && offsetAngle <= 180)
                    {
                        AddDirection(sectors, direction, offsetAngle);
                    }
                }
            }

            // Collect sector weights
            var sectorWeights = new Dictionary<int, double>();
            foreach (var sector in sectors.Keys)
            {
                sectorWeights[sector] = sectors[sector].Sum(dir => dir.Weight);
            }

            // Find the sector with the highest weight
            var maxWeightValue = sectorWeights.Max(kvp => kvp.Value);
            // On a tie, the first sector in dictionary order wins.
            var maxWeightSector = sectorWeights.First(pair => pair.Value.IsAlmostEqual(maxWeightValue));

            // Flatten directions to x and y values
            var dirs = sectors[maxWeightSector.Key];
            var averageDir = new Vector2(dirs.Sum(dir => dir.Direction.X * dir.Weight), dirs.Sum(dir => dir.Direction.Y * dir.Weight));
            // Weighted directions can cancel to zero, for example when negative weights from edges
            // shorter than 1 offset positive ones; fall back to the first non-zero direction in
            // the winning sector.
            if (averageDir.Length() == 0)
            {
                averageDir = (Vector2)dirs.First(dir => dir.Direction.Length() != 0).Direction;
            }

            // A nearly zero sum is too unstable to normalise, so it becomes (0,0). That gives a
            // zero-length axis, which IsValidNonDefaultCoordinateSystem rejects, so no orientation
            // is applied.
            if (averageDir.Length() > 0.01)
            {
                averageDir = averageDir.UnitVector();
            }
            else
            {
                averageDir = new Vector2(0f, 0f);
            }
            
            // Ensure that the whole vector is never negative.
            if (averageDir.X <= 0 && averageDir.Y <= 0)
            {
                averageDir = new Vector2(-averageDir.X, -averageDir.Y);
            }

            return averageDir;
        }

        private void AddDirection(List<WeightedDirection> dirs, IVector2<double> start, IVector2<double> end)
        {
            var vectorTo = end.Subtract(start);
            var length = vectorTo.Length();

            // Skipping lines below epsilon length
            if (length.IsAlmostEqual(0))
            {
                return;
            }

            var unitVector = vectorTo.UnitVector();
            var angle = unitVector.AngleInDegrees();

            // Fixing direction always to be on the positive x or y axis.
            var dir = new WeightedDirection
            {
                Direction = angle.Value >= 0 ? unitVector : unitVector.Multiply(-1d),
                Angle = angle.Value >= 0 ? angle : new Angle(angle.Value + 180, BelviLix.AutoDesign.Models.Enums.AngleUnits.Deg),
                Weight = length * System.Math.Log10(length),
            };
            dirs.Add(dir);
        }

        private void AddDirection(Dictionary<int, List<WeightedDirection>> sectors, WeightedDirection direction, int angle)
        {
            List<WeightedDirection>? directions = null;
            if (sectors.Keys.Contains(angle) == false)
            {
                directions = new List<WeightedDirection>() { direction };
                sectors[angle] = directions;
            }
            else
            {
                sectors[angle].Add(direction);
            }
        }

        /// <summary>
        /// Does given coordinate system require orientation?
        /// </summary>
        /// <param name="system">System to handle.</param>
        /// <returns>True if given <paramref name="system"/> means rotation on top of the standard x, y axis.</returns>
        public bool DoesRequireOrientation(CoordinateSystem2D system)
        {
            if (IsValidNonDefaultCoordinateSystem(system) == false)
            {
                return false;
            }

            // Axes within 4 decimals of unit x or unit y, in either sign, count as axis-aligned.
            // Swaps and flips of a valid system therefore do not trigger orientation.
            var digits = 4;
            var xOk =
                (System.Math.Round(System.Math.Abs(system.XAxis.X), digits) == 1d && System.Math.Round(system.XAxis.Y, digits) == 0) ||
                (System.Math.Round(system.XAxis.X, digits) == 0 && System.Math.Round(System.Math.Abs(system.XAxis.Y), digits) == 1);
            if (xOk == false)
            {
                return true;
            }

            var yOk =
                (System.Math.Round(system.YAxis.X, digits) == 0 && System.Math.Round(System.Math.Abs(system.YAxis.Y), digits) == 1) ||
                (System.Math.Round(System.Math.Abs(system.YAxis.X), digits) == 1 && System.Math.Round(system.YAxis.Y, digits) == 0);
            if (yOk == false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Orientates the result by a given coordinate system.
        /// </summary>
        /// <param name="result">Result to handle.</param>
        /// <param name="system">Coordinate system to orientate according to.</param>
        public void OrientateResult(MADResult result, CoordinateSystem2D system)
        {
            if (DoesRequireOrientation(system) == false)
            {
                return;
            }

            // Expressing the standard base vectors in the forward system yields the inverse
            // mapping. Applying that inverse to the routes returns them to the original
            // orientation.
            var xBase = new Vector2(1f, 0f);
            var yBase = new Vector2(0f, 1f);

            xBase = OrientateVector2To(xBase, system);
            yBase = OrientateVector2To(yBase, system);
            var reverseOrientationSystem = new CoordinateSystem2D
            {
                XAxis = xBase,
                YAxis = yBase
            };

            foreach (var solution in result.Solutions)
            {
                OrientateSolutionTo(solution, reverseOrientationSystem);
            }
        }

        /// <summary>
        /// Orientates the solution by a given coordinate system.
        /// </summary>
        /// <param name="solution">Solution to handle.</param>
        /// <param name="system">Coordinate system to orientate according to.</param>
        public void OrientateSolutionTo(RoutingSolution solution, CoordinateSystem2D system)
        {
            foreach (var route in solution.Routes)
            {
                OrientateRouteTo(route, system);
            }
        }

        /// <summary>
        /// Orientates the route by a given coordinate system.
        /// </summary>
        /// <param name="route">Route to handle.</param>
        /// <param name="system">Coordinate system to orientate according to.</param>
        public void OrientateRouteTo(Route route, CoordinateSystem2D system)
        {
            foreach (var segment in route.Segments)
            {
                OrientateSegmentTo(segment, system);
            }
        }

        /// <summary>
        /// Orientates the segment by a given coordinate system.
        /// </summary>
        /// <param name="segment">Segment to handle.</param>
        /// <param name="system">Coordinate system to orientate according to.</param>
        public void OrientateSegmentTo(RouteSegment segment, CoordinateSystem2D system)
        {
            OrientateRoutePointTo(segment.Start, system);
            OrientateRoutePointTo(segment.End, system);
        }

        /// <summary>
        /// Orientates the point by a given coordinate system.
        /// </summary>
        /// <param name="point">Point to handle.</param>
        /// <param name="system">Coordinate system to orientate according to.</param>
        public void OrientateRoutePointTo(RoutePoint point, CoordinateSystem2D system)
        {
            // Direction is remapped with the same linear map as Position. No translation is
            // involved, so both are treated alike.
            point.Direction = OrientateVector3To(point.Direction, system);
            point.Position = OrientateVector3To(point.Position, system);
        }
    }
}
