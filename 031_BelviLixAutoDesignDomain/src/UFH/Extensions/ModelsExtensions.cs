/*
 * Turns parameter-model rooms and obstacles into domain Space and Obstacle objects through their
 * factories, and shifts everything inside a space by a 2D offset. Each method reads the object's
 * outline from its geometry data cast to ExtrusionGeometryData. ToSpace also computes a heading
 * angle from the outline's longest edge, and converts the cold walls and inward directions to 3D
 * before passing them on.
 */
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Interfaces;
using System.Linq;
using IObstacle = BelviLix.AutoDesign.Models.Interfaces.Data.Parameter.IObstacle;
using IRoom = BelviLix.AutoDesign.Models.Interfaces.Data.Parameter.IRoom;
using ISpace = BelviLix.AutoDesign.Models.Interfaces.Data.Parameter.ISpace;
using MathNet.Spatial.Euclidean;
using BelviLix.AutoDesign.Math.Extensions.MathNet;
using static BelviLix.AutoDesign.Domain.UFH.Extensions.GeometryExtensions;
using BelviLix.AutoDesign.Domain.UFH.Factories;
using System.Collections.Generic;
using System;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Interfaces.Vector;

namespace BelviLix.AutoDesign.Domain.UFH.Extensions;

internal static class ModelsExtensions
{
    public static Obstacle ToObstacle(this IObstacle madObstacle)
    {
        var innerGeometry = madObstacle.Geometry.Data as ExtrusionGeometryData;
        var obs = ObstacleFactory.Instance.FromWorldPolygon(innerGeometry.Outline.ToPolygon());
        return obs;
    }

    public static Space ToSpace(this IRoom madRoom, Point2D entryPoint, List<LineSegment2> coldWalls, List<Vector2> inWardDirections, string desc = "")
    {
        var innerGeometry = madRoom.Geometry.Data as ExtrusionGeometryData;

        LineSegment2D longestEdge = new LineSegment2D();
        // The heading comes from the longest outline edge. If several edges share that length,
        // MaxBy keeps the first one it meets.
        longestEdge = innerGeometry
            .Outline
            .ToPolygon2D()
            .Edges
            .MaxBy(elem => elem.Length);

        // Atan2 gives radians in the range -180 to 180 degrees after conversion. For example,
        // direction (0,1) yields 90 and (-1,0) yields 180.
        double directionDegrees = System.Math.Atan2(longestEdge.Direction.Y, longestEdge.Direction.X) * (180 / System.Math.PI);

        var lstColdWalls = coldWalls.Select(w => w.ToLineSegment3()).ToList();

        var inWardDirVecs = inWardDirections.Select(d => d.ToVector3()).ToList();

        var space = SpaceFactory.Instance.FromWorldPolygon(innerGeometry.Outline.ToPolygon(), entryPoint.ToDouble2(), lstColdWalls, inWardDirVecs, desc, null, directionDegrees);
        return space;
    }

    public static void MoveEverything(ISpace space, Vector2D movement)
    {
        // Rooms, obstacles and terminals are combined as ISpaceObjectBase, so a single loop moves
        // all three kinds.
        var allObjects = space.Rooms.Cast<ISpaceObjectBase>().Concat(space.Obstacles.Cast<ISpaceObjectBase>()).Concat(space.Terminals.Cast<ISpaceObjectBase>()).ToList();
        allObjects.ForEach(obj =>
        {
            var innerGeometry = obj.Geometry.Data as ExtrusionGeometryData;
            List<Vector2> transformedVertices = innerGeometry.Outline.Vertices.Select(v =>
            {
                var pt = v.ToPoint2D().Move(movement);
                return new Vector2(pt.X, pt.Y);
            }).ToList();

            // The vertex list is replaced with moved copies inside the existing outline object, so
            // any code holding that outline sees the shift.
            innerGeometry.Outline.Vertices = transformedVertices;
        });
    }
}
