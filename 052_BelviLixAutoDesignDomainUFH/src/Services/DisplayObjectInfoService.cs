/*
 * Builds the list of shapes that describe an environment for display: axis markers, the room
 * outline, cold-wall segments, the entry point, obstacles, the final route and simulation blocks.
 * GetCoordinateLocation turns a transformation into a three-point axis marker, and
 * EnvironmentDisplayObjectInfos uses it for the default frame, the room and each obstacle. Marker
 * and route ids come from a counter that starts after the environment's used ids. Outlines reuse
 * the ObjectID of the room, obstacle or block they belong to. Debug sampling areas use the fixed
 * ids -1 and -2.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Models;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Engine.Interact.Models;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Extensions;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Services;
public class DisplayObjectInfoService : IDisplayObjectInfoService
{
    /// <summary>
    /// Gates the debug sampling-area shapes together with isSelected; nothing in this class assigns
    /// it again.
    /// </summary>
    private bool _flagDebugSamplingArea = true;

    /// <summary>
    /// Maps local (100,0,0), the origin and (0,100,0) into world space and drops Z. The origin sits
    /// in the middle so that, drawn as connected lines, the three points form both 100-unit axes
    /// meeting at the frame's origin.
    /// </summary>
    public List<Double2> GetCoordinateLocation(RigidTransformation3 cs)
    {
        var ptList = new List<Vector3>();
        var ptLocal = new Vector3(0.0, 0.0, 0.0);
        var ptGlobal = new Vector3();

        var ptTemp = ptLocal + new Vector3(100.0, 0.0, 0.0);
        cs.TransformPoint(ref ptTemp, ref ptGlobal);

        ptList.Add(ptGlobal);
        // ptLocal is still the origin here, since only ptTemp was offset.
        cs.TransformPoint(ref ptLocal, ref ptGlobal);
        ptList.Add(ptGlobal);

        ptTemp = ptLocal + new Vector3(0.0, 100.0, 0.0);
        cs.TransformPoint(ref ptTemp, ref ptGlobal);
        ptList.Add(ptGlobal);
        var ptGis = ptList.Select(p => new Double2(p.X, p.Y)).ToList();
        return ptGis;
    }

    public List<DisplayObjectInfo> EnvironmentDisplayObjectInfos(IEnvironment env, bool isSelected)
    {
        // Explicit cast to the concrete Environment; any other IEnvironment implementation throws
        // InvalidCastException here.
        var enviroment = (Environment)env;
        List<DisplayObjectInfo> objInfos = new List<DisplayObjectInfo>();
        // Display ids continue from the environment's last used id, so the axis markers and
        // circles added below follow the room's ids. An empty id set starts from 1.
        int newId = enviroment.GetUsedIds().LastOrDefault() + 1;

        // Marker for a default-constructed transformation, taking the first new id.
        objInfos.Add(DisplayObjectInfo.FromPoints(newId++, ShapeType.Lines, GetCoordinateLocation(new RigidTransformation3()), 0.5f));

        var room = enviroment.GetRoom();
        //floor
        List<string> descFilter = new List<string>() { "Restricted", "Technical" };
        // Restricted and Technical rooms are matched by exact, case-sensitive description and get
        // no sampling areas. The same filter also hides their entry point further down.
        if (_flagDebugSamplingArea && isSelected && !descFilter.Contains(room.Description))
        {
            // Only the first two sub-spaces are drawn, each checked for count and null before
            // indexing.
            var subSpaces = room.GetColdWallSubSpaces(0.0f, room.TargetFillSpacing);
            if (subSpaces.Count > 0 && subSpaces[0] != null)
            {
                var samplingArea = subSpaces[0].GetWorldPolygon().Vertices.Select(p => new Double2(p.X, p.Y)).ToList();
                // Repeating the first vertex closes the polygon; First() throws on an empty vertex
                // list.
                samplingArea.Add(samplingArea.First());
                objInfos.Add(DisplayObjectInfo.FromPoints(-1, ShapeType.Polygon, samplingArea, 1.0f));
            }

            if (subSpaces.Count > 1 && subSpaces[1] != null)
            {
                var samplingArea = subSpaces[1].GetWorldPolygon().Vertices.Select(p => new Double2(p.X, p.Y)).ToList();
                samplingArea.Add(samplingArea.First());
                objInfos.Add(DisplayObjectInfo.FromPoints(-1, ShapeType.Polygon, samplingArea, 1.0f));
            }

            // The cold area is skipped when it has no points, so First() below is only reached on
            // a non-empty list.
            var coldArea = room.CalculateColdArea(0.0f).Select(p => new Double2(p.X, p.Y)).ToList();
            if (coldArea.Count > 0)
            {
                coldArea.Add(coldArea.First());
                objInfos.Add(DisplayObjectInfo.FromPoints(-2, ShapeType.Polygon, coldArea, 0.5f));
            }
        }

        //room local cs
        objInfos.Add(DisplayObjectInfo.FromPoints(newId++, ShapeType.Lines,
               GetCoordinateLocation(room.GetNestedRigidTransformation()), 0.5f));

        // Perimeter heating is assumed when DistanceFromWall exceeds 0.1. With 0.3 the outer
        // outline is drawn at 0.5 and a buffered outline is added at 1.0. With 0.05 only the outer
        // outline is drawn, at 1.0.
        var flagPerimeterHeating= room.DistanceFromWall > 0.1;
        var areaPerimeter = room.GetWorldPolygon();
        var perimeter = areaPerimeter.Vertices.Select(p => new Double2(p.X, p.Y)).ToList();
        perimeter.Add(perimeter.First());
        objInfos.Add(DisplayObjectInfo.FromPoints(room.ObjectID, ShapeType.Polygon, perimeter,
            flagPerimeterHeating ? 0.5f : 1.0f));

        if (flagPerimeterHeating)
        {
            // The buffered outline keeps the room's ObjectID, so both outlines map to the same
            // object.
            var areaInnerPerimeter = areaPerimeter.GetBuffered(room.DistanceFromWall); 
            var innerPerimeter = areaInnerPerimeter.Vertices.Select(p => new Double2(p.X, p.Y)).ToList();
            innerPerimeter.Add(innerPerimeter.First());
            objInfos.Add(DisplayObjectInfo.FromPoints(room.ObjectID, ShapeType.Polygon, innerPerimeter, 1.0f));
        }

        var cornersList = room.GetWorldColdWallCornersList();
        if (cornersList != null && cornersList.Any())
        {
            // Zip with Skip(1) pairs each corner with the next. Corners A, B, C give segments A-B
            // and B-C, with no closing segment back to A. A single corner yields no segments.
            cornersList.Zip(cornersList.Skip(1), (start, end) => new List<IDouble2>(2) { new Double2(start.X, start.Y), new Double2(end.X, end.Y) }).ToList()
            .ForEach(cw => objInfos.Add(DisplayObjectInfo.FromPoints(room.ObjectID, ShapeType.Lines, cw, 2.0f)));
        }

        // Entry Point
        if (!descFilter.Contains(room.Description))
        {
            // Drawn as a 250 by 250 circle at the entry point's world position and linked to the
            // room's ObjectID.
            var entryPoint = room.EntryPoint.GetWorldValue();
            objInfos.Add(DisplayObjectInfo.Circle(++newId, room.ObjectID,
                new Double2(entryPoint.X, entryPoint.Y), 250.0, 250.0));
        }

        foreach (var obstacle in enviroment.GetObstacles())
        {
            // Each obstacle gets its own marker id from the counter, while its outline uses the
            // obstacle's ObjectID.
            objInfos.Add(DisplayObjectInfo.FromPoints(newId++, ShapeType.Lines,
                GetCoordinateLocation(obstacle.GetNestedRigidTransformation()), 0.5f));

            var innerPerimeter = obstacle.GetWorldPolygon().Vertices.Select(p => new Double2(p.X, p.Y)).ToList();
            innerPerimeter.Add(innerPerimeter.First());
            objInfos.Add(DisplayObjectInfo.FromPoints(obstacle.ObjectID, ShapeType.Polygon, innerPerimeter, 1.0f));
        }

        if (enviroment.FinalUFHRoute.Count > 0)
        {
            //lines
            var lines = enviroment.FinalUFHRoute.Select(p => new Double2(p.X, p.Y)).ToList();
            // The route is drawn as one open polyline with no closing point, using an overload
            // that also takes 0.
            objInfos.Add(DisplayObjectInfo.FromPoints(++newId, 0, ShapeType.Lines, new List<IDouble2>(lines)));

            //blocks
            List<Vector3> ptList = new List<Vector3>();
            List<List<Vector3>> ptsFilledArea = new List<List<Vector3>>();
            List<int> listblockID = new List<int>();
            List<PolyLine3> obstacles;
            // Gathers the ObjectIDs of all non-null nodes in the simulation block tree.
            for (int i = 0; i < enviroment.GetSimulationBlockTree().GetNodeCount(); i++)
            {
                var block = enviroment.GetSimulationBlockTree().GetNodeFrom(i);
                if (block != null)
                {
                    listblockID.Add(block.ObjectID);
                }
            }

            obstacles = new List<PolyLine3>();
            foreach (var d in enviroment.GetObstacles())
            {
                if (!listblockID.Contains(d.ObjectID))
                {
                    var obstaclePerimeter = new PolyLine3(d.GetWorldPolygon().GetPoints(), true);
                    obstacles.Add(obstaclePerimeter);
                }
            }

            for (int i = 0; i < enviroment.GetSimulationBlockTree().GetNodeCount(); i++)
            {
                var block = enviroment.GetSimulationBlockTree().GetNodeFrom(i);
                if (block != null && block.FlagEnable)
                {
                    // With a route present, a block is outlined only when its boundary is invalid,
                    // or when its connection point is invalid and it has a parent (ParentNodeIndex
                    // >= 0). A root block with a valid boundary is never outlined, even if its
                    // connection point is invalid.
                    if (block.FlagValidBoundary == false || (!block.ConnectionPoint.IsValid && block.ParentNodeIndex >= 0))
                    {
                        ptList.Clear();
                        block.TransformToWorldCoords(block.Boundary.CornerPoints, ptList);
                        var boundary = ptList.Select(p => new Double2(p.X, p.Y)).ToList();
                        boundary.Add(boundary.First());
                        objInfos.Add(DisplayObjectInfo.FromPoints(block.ObjectID, ShapeType.Polygon, boundary, 1.0f));
                    }
                    // The connection point becomes a circle with half-size radii. For example, a
                    // size of 200 by 100 gives radii 100 and 50. It uses the connection point's
                    // own ObjectID.
                    var blockPoint = DisplayObjectInfo.Circle(block.ConnectionPoint.ObjectID, new Double2(block.ConnectionPointPosition.X, block.ConnectionPointPosition.Y), block.ConnectionPoint.Size.X / 2, block.ConnectionPoint.Size.Y / 2);
                    objInfos.Add(blockPoint);

                    ptsFilledArea.Add(block.PatternFilledAreaAsWorldCoords());
                }
            }
        }
        else
        {

            //block
            List<Vector3> ptList = new List<Vector3>();
            List<List<Vector3>> ptsFilledArea = new List<List<Vector3>>();

            // Without a route, every non-null enabled block is outlined unconditionally and also
            // gets its connection point circle.
            for (int i = 0; i < enviroment.GetSimulationBlockTree().GetNodeCount(); i++)
            {
                var block = enviroment.GetSimulationBlockTree().GetNodeFrom(i);
                if (block != null && block.FlagEnable)
                {
                    ptList.Clear();
                    block.TransformToWorldCoords(block.Boundary.CornerPoints, ptList);
                    var boundary = ptList.Select(p => new Double2(p.X, p.Y)).ToList();
                    boundary.Add(boundary.First());
                    objInfos.Add(DisplayObjectInfo.FromPoints(block.ObjectID, ShapeType.Polygon, boundary, 1.0f));

                    var blockPoint = DisplayObjectInfo.Circle(block.ConnectionPoint.ObjectID, new Double2(block.ConnectionPointPosition.X, block.ConnectionPointPosition.Y), block.ConnectionPoint.Size.X / 2, block.ConnectionPoint.Size.Y / 2);

                    objInfos.Add(blockPoint);

                    ptsFilledArea.Add(block.PatternFilledAreaAsWorldCoords());
                }
            }

        }

        // Shapes follow the order they were added: markers, debug areas, room, corners, entry
        // point, obstacles, then route and blocks.
        return objInfos;
    }
}
