/*
 * Builds the flat list of 2D drawing primitives a viewer uses to show an underfloor heating
 * environment. The primitives are axis markers, the room outline with an optional offset outline,
 * cold-wall segments, the entry point, obstacles and simulation blocks with their connection and
 * corner points. GetCoordinateLocation turns any coordinate system into a three-point axis marker,
 * and the main method calls it for the global frame, the room and each obstacle. Ids come from a
 * counter seeded with the environment's last used id, while other shapes reuse object ids or fixed
 * negative ids. Extra cold-area shapes are added only when the debug flag is set and the room is
 * selected.
 */
using BelviLix.AutoDesign.Display.Interfaces;
using BelviLix.AutoDesign.Display.Models;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Engine.Installations.UFH;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Viewer.UI.Developer.Enums;
using MathNet.Spatial.Euclidean;

namespace BelviLix.AutoDesign.Domain.UFH.Services;

/// <inheritdoc />
public class DisplayObjectInfoService : IDisplayObjectInfoService
{
    // DEBUG ***********
    private bool _flagDebugSamplingArea = true;

    /// <summary>
    /// Turns the frame into an L-shaped polyline: the tip of a 100-unit X axis, then the origin,
    /// then the tip of a 100-unit Y axis, each transformed by cs. For the identity frame this gives
    /// (100,0), (0,0), (0,100).
    /// </summary>
    public List<Double2> GetCoordinateLocation(CoordinateSystem cs)
    {
        var csPoints = new List<Point3D>();
        var p = new Point3D(0, 0, 0);
        csPoints.Add((p + new Vector3D(100, 0, 0)).TransformBy(cs));
        csPoints.Add(p.TransformBy(cs));
        csPoints.Add((p + new Vector3D(0, 100, 0)).TransformBy(cs));

        // Only X and Y are kept, so the marker is the frame's projection onto the drawing plane.
        return csPoints.Select
            (p =>
                new Double2(p.X, p.Y)).ToList();
    }

    /// <inheritdoc />
    public List<DisplayObjectInfo> EnvironmentDisplayObjectInfos(IEnvironment env, bool isSelected)
    {
        // The cast needs the concrete Environment type, and any other IEnvironment implementation
        // throws InvalidCastException here.
        var environment = (Environment)env;

        // Objekty pro prikazove vykresleni
        var objInfos = new List<DisplayObjectInfo>();
        // The post-increments below hand out the current value before advancing. If the last used
        // id is 10, the global axes get 10 and the room axes get 11, while the later ++free_id
        // calls skip a value before using it.
        var free_id = environment.GetUsedIds().LastOrDefault();

        // Zobrazeni pocatku globalniho koordinatniho systemu
        objInfos.Add(new DisplayObjectInfo(id: free_id++, _shapeType:
                ShapeType.Polyline,
            points: GetCoordinateLocation(new CoordinateSystem()),
            lineSize: 0.5f)
        );

        //zdiskretizované místnosti
        var room = environment.GetRoom();

        // Rooms with these descriptions get neither the debug cold areas nor an entry-point
        // marker.
        var typesNot = new List<string>() { "Restricted", "Technical" };

        // All three conditions must hold; the single & still evaluates the debug flag and
        // isSelected alike.
        if (_flagDebugSamplingArea & isSelected && !typesNot.Contains(room.Description))
        {
            var cwAreas = room.GetColdWallSubSpaces(0);
            // At most the first two cold-wall subspaces are drawn, and null entries are skipped.
            if (cwAreas.Count > 0 && cwAreas[0] != null)
            {
                var points = cwAreas[0].GetWorldPolygon().Vertices.Select(p =>
                    new Double2(p.X, p.Y)).ToList();
                // Repeating the first vertex closes the ring; First throws if the polygon has no
                // vertices.
                points.Add(points.First());
                objInfos.Add(new DisplayObjectInfo(
                    id: -1,
                    _shapeType: ShapeType.Polygon,
                    points: points,
                    lineSize: 1f)
                );
            }

            if (cwAreas.Count > 1 && cwAreas[1] != null)
            {
                var points = cwAreas[1].GetWorldPolygon().Vertices.Select(p =>
                    new Double2(p.X, p.Y)).ToList();
                points.Add(points.First());
                objInfos.Add(new DisplayObjectInfo(
                    id: -1,
                    _shapeType: ShapeType.Polygon,
                    points: points,
                    lineSize: 1f)
                );
            }

            // The sampled cold area shares the fixed id -2 and is skipped when empty, so First is
            // never called on an empty list.
            var sampledRoom = room.CalculateColdArea(0).Select(p =>
                new Double2(p.X, p.Y)).ToList();
            if (sampledRoom.Count > 0)
            {
                sampledRoom.Add(sampledRoom.First());
                objInfos.Add(new DisplayObjectInfo(id: -2, _shapeType: ShapeType.Polygon, points: sampledRoom, lineSize: 0.5f));
            }
        }

        // Zobrazeni pocatku lokalniho koordinatniho systemu blocku
        objInfos.Add(new DisplayObjectInfo(id: free_id++, _shapeType:
                ShapeType.Polyline,
            points: GetCoordinateLocation(room.GetNestedTransform()),
            lineSize: 0.5f)
        );

        // Zobrazeni polygonu blocku (s bufferem)
        var flagBuffer = room.DistanceFromWall > 0.1;
        // When DistanceFromWall is over 0.1, the raw outline is drawn at 0.5 and the offset
        // outline at 1, so the offset one stands out; both carry room.ObjectID.
        var roomPolygon = room.GetWorldPolygon();
        var buffered = roomPolygon.Vertices.Select(p =>
            new Double2(p.X, p.Y)).ToList();
        buffered.Add(buffered.First());
        objInfos.Add(new DisplayObjectInfo
        (id: room.ObjectID,
            _shapeType: ShapeType.Polygon,
            points: buffered,
            lineSize: flagBuffer ? 0.5f : 1f));

        if (flagBuffer)
        {
            // The offset outline is built from the same world polygon, using DistanceFromWall as
            // the buffer distance.
            var room_with_buff = roomPolygon.GetBuffered(room.DistanceFromWall).Vertices.Select(p =>
                new Double2(p.X, p.Y)).ToList();
            room_with_buff.Add(room_with_buff.First());
            objInfos.Add(new DisplayObjectInfo
            (id: room.ObjectID,
                _shapeType: ShapeType.Polygon,
                points: room_with_buff,
                lineSize: 1f));
        }

        // Zobrazeni polygonu studenych sten
        var worldColdWallsCorners = room.GetWorldColdWallCornersList();
        // A null or empty corner list draws no cold walls.
        if (worldColdWallsCorners != null && worldColdWallsCorners.Any())
        {
            // Zipping the list with itself shifted by one pairs neighbouring corners, so n corners
            // give n-1 open segments of width 2. For corners A, B, C the segments are A-B and B-C,
            // and no C-A segment closes them.
            worldColdWallsCorners.Zip(worldColdWallsCorners.Skip(1), (start, end) =>
                    new List<IDouble2>(2) { new Double2(start.X, start.Y), new Double2(end.X, end.Y) })
                .ToList()
                .ForEach(cw => { objInfos.Add(new DisplayObjectInfo(room.ObjectID, ShapeType.Polyline, cw, 2f)); });
        }

        if (!typesNot.Contains(room.Description))
        {
            //Zobrazeni entryPoint            
            var entryPointCoord = room.EntryPoint.GetWorldValue();
            // The entry point uses a separate constructor with the room's ObjectID and two extra
            // 250 values, and ++free_id advances the counter before using it.
            objInfos.Add(
                new DisplayObjectInfo(id: ++free_id, room.ObjectID, new Double2(entryPointCoord.X, entryPointCoord.Y),
                    250, 250));
        }

        //Zobrazeni prekazek
        var obstacles = environment.GetObstacles();
        // Each obstacle gets its own axis marker from a fresh id and a closed outline under its
        // ObjectID.
        foreach (var o in obstacles)
        {
            objInfos.Add(new DisplayObjectInfo(id: free_id++, _shapeType:
                    ShapeType.Polyline,
                points: GetCoordinateLocation(o.GetNestedTransform()),
                lineSize: 0.5f));

            var points = o.GetWorldPolygon().Vertices.Select(p =>
                new Double2(p.X, p.Y)).ToList();
            points.Add(points.First());
            objInfos.Add(new DisplayObjectInfo(id: o.ObjectID, _shapeType: ShapeType.Polygon, points: points,
                lineSize: 1f));
        }

        //Zobrazeni urcene cesty       
        if (environment.FinalUFHRoute.Count > 0)
        {
            // With a route present, the route is drawn as one polyline with a timeout of 0, then
            // the blocks are drawn with obstacle context.
            var routePoints = environment.FinalUFHRoute.Select(p =>
                new Double2(p.X, p.Y)).ToList();
            objInfos.Add(new DisplayObjectInfo(id: ++free_id, _timeOutInSec: 0, shapeType: ShapeType.Polyline,
                points: routePoints));

            var tmpVector = new List<Vector3>();
            var pointOfIntrests = new List<List<Vector3>>();
            var obstacleIds = new List<int>();

            // Collects the ObjectIDs of every non-null simulation-block node, so the loop below
            // can leave those obstacles out of the polylines passed to GetDualCornerPoints.
            for (int i = 0; i < environment.GetSimulationBlockTree().GetNodeCount(); i++)
            {
                var simulationBlock = environment.GetSimulationBlockTree().GetNodeFrom(i);
                if (simulationBlock != null)
                {
                    obstacleIds.Add(simulationBlock.ObjectID);
                }
            }

            // create polyline of obstacles
            var obstaclesPolylines = new List<PolyLine3>();
            foreach (var obstacle in environment.GetObstacles())
            {
                // do not create polyline of obstacles that are already contained in block connection items
                if (obstacleIds.Contains(obstacle.ObjectID))
                {
                    continue;
                }

                // Each remaining obstacle is turned into a PolyLine3 from its world polygon
                // points.
                var polyLine = new PolyLine3(obstacle.GetWorldPolygon().GetPoints(), true);
                obstaclesPolylines.Add(polyLine);
            }

            for (int i = 0; i < environment.GetSimulationBlockTree().GetNodeCount(); i++)
            {
                var simulationBlock = environment.GetSimulationBlockTree().GetNodeFrom(i);
                // Null nodes and disabled blocks are skipped entirely.
                if (simulationBlock is {FlagEnable: true})
                {
                    // In this branch a block's boundary is drawn only when its boundary is flagged
                    // invalid, or when a non-root node (ParentNodeIndex >= 0) has an invalid
                    // connection point.
                    if (simulationBlock.FlagValidBoundary == false ||
                        (!simulationBlock.ConnectionPoint.IsValid && simulationBlock.ParentNodeIndex >= 0))
                    {
                        // The shared buffer is cleared so the points read next belong to this
                        // block alone.
                        tmpVector.Clear();
                        simulationBlock.TransformToWorldCoords(simulationBlock.Boundary.CornerPoints, tmpVector);
                        var points = tmpVector.Select(p => new Double2(p.X, p.Y)).ToList();
                        points.Add(points.First());

                        objInfos.Add(new DisplayObjectInfo(id: simulationBlock.ObjectID, _shapeType: ShapeType.Polygon,
                            points: points,
                            lineSize: 1f));
                    }

                    // The connection-point marker uses half of the connection point's size in X
                    // and Y.
                    var objInfo = new DisplayObjectInfo(
                        id: simulationBlock.ConnectionPoint.ObjectID,
                        point: new Double2(
                            x: simulationBlock.ConnectionPointPosition.X,
                            y: simulationBlock.ConnectionPointPosition.Y),
                        width: simulationBlock.ConnectionPoint.Size.X / 2,
                        height: simulationBlock.ConnectionPoint.Size.Y / 2);
                    objInfos.Add(objInfo);

                    // Pattern areas accumulate across iterations. The call for the block at index
                    // i therefore sees the areas of every enabled block up to and including
                    // itself.
                    pointOfIntrests.Add(simulationBlock.PatternFilledAreaAsWorldCoords());

                    // Each returned corner point becomes a one-point rectangle with id -1 and line
                    // size 5.
                    var cp = environment.GetDualCornerPoints(simulationBlock, environment._moveConnectionDistanceFromWall,
                        room.GetWorldPoints(), pointOfIntrests, obstaclesPolylines);
                    foreach (var p in cp)
                    {
                        var cObjInfo = new DisplayObjectInfo(
                            id: -1,
                            _shapeType: ShapeType.Rectangle,
                            points: new Double2[] {new Double2(p.X, p.Y)},
                            lineSize: 5f);
                        objInfos.Add(cObjInfo);
                    }
                }
            }
        }
        else
        {
            // Without a route, no obstacle polylines are collected, so GetDualCornerPoints
            // receives an empty list.
            var tmpVector = new List<Vector3>();
            var pointOfIntrests = new List<List<Vector3>>();
            var obstaclesPolylines = new List<PolyLine3>();

            for (int i = 0; i < environment.GetSimulationBlockTree().GetNodeCount(); i++)
            {
                var simulationBlock = environment.GetSimulationBlockTree().GetNodeFrom(i);
                // Unlike the route branch, every enabled block's boundary is drawn, whatever its
                // boundary or connection-point state.
                if (simulationBlock is {FlagEnable: true})
                {
                    tmpVector.Clear();
                    simulationBlock.TransformToWorldCoords(simulationBlock.Boundary.CornerPoints, tmpVector);
                    var points = tmpVector.Select(p => new Double2(p.X, p.Y)).ToList();
                    points.Add(points.First());

                    objInfos.Add(new DisplayObjectInfo(id: simulationBlock.ObjectID, _shapeType: ShapeType.Polygon,
                        points: points,
                        lineSize: 1f));

                    var objInfo = new DisplayObjectInfo(
                        id: simulationBlock.ConnectionPoint.ObjectID,
                        point: new Double2(
                            x: simulationBlock.ConnectionPointPosition.X,
                            y: simulationBlock.ConnectionPointPosition.Y),
                        width: simulationBlock.ConnectionPoint.Size.X / 2,
                        height: simulationBlock.ConnectionPoint.Size.Y / 2);
                    objInfos.Add(objInfo);

                    // As in the route branch, pattern areas build up block by block, so later
                    // blocks see the areas of earlier ones.
                    pointOfIntrests.Add(simulationBlock.PatternFilledAreaAsWorldCoords());

                    var cp = environment.GetDualCornerPoints(simulationBlock, environment._moveConnectionDistanceFromWall,
                        room.GetWorldPoints(), pointOfIntrests, obstaclesPolylines);
                    foreach (var p in cp)
                    {
                        var cObjInfo = new DisplayObjectInfo(
                            id: -1,
                            _shapeType: ShapeType.Rectangle,
                            points: new Double2[] {new Double2(p.X, p.Y)},
                            lineSize: 5f);
                        objInfos.Add(cObjInfo);
                    }
                }
            }
        }

        // Shapes are returned in the order they were added: axes, debug areas, room, cold walls,
        // entry point, obstacles, then route and blocks.
        return objInfos;
    }
}
