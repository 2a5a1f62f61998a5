/*
 * Holds one generated pattern as three point lists in local coordinates: the route polyline, the
 * polygon it fills and a collision outline. Geometry queries treat FilledArea as a closed polygon
 * and fall back to a sentinel result when it has too few points. Equality covers Route and
 * FilledArea element by element and in order. CopyFrom gives the receiver fresh lists, so later
 * edits to either pattern do not resize the other's lists.
 */
using ClipperLib;
using BelviLix.AutoDesign.Boost.BoundedCones;
using BelviLix.AutoDesign.Domain.Services.Polygons;
using BelviLix.AutoDesign.Domain.UFH;
using BelviLix.AutoDesign.Domain.UFH.Interfaces;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Patterns;
using BelviLix.AutoDesign.Math;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using MathNet.Spatial.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using ClipperOffset = ClipperLib.ClipperOffset;
using Point2D = MathNet.Spatial.Euclidean.Point2D;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    public class Pattern : IEquatable<Pattern>, ICopy<Pattern>
    {
        public List<Vector3> Route { set; get; } = new List<Vector3>();
        public List<Vector3> FilledArea { get; set; } = new List<Vector3>();
        public List<Vector3> CollisionArea { get; set; } = new List<Vector3>();

        public Pattern()
        {
        }

        /// <summary>
        /// Returns -1 when FilledArea has fewer than three points, since no closed polygon can be
        /// formed; otherwise returns the distance from the point to the nearest point on the closed
        /// outline.
        /// </summary>
        public double DistanceToFilledArea(Vector3 localPoint)
        {
            if (FilledArea.Count < 3)
            {
                return -1;
            }

            var polygon = new PolyLine3(FilledArea, true);

            localPoint.DistanceTo(polygon.ClosestPoint(localPoint));
            return localPoint.DistanceTo(polygon.ClosestPoint(localPoint));
        }

        public double GetFilledAreaSize()
        {
            double area = 0;
            try
            {
                // Coordinates are truncated to whole numbers before the area is computed, so (1.9,
                // 2.7) becomes (1, 2); the result is signed by winding order, and any exception
                // yields 0.
                area = Clipper.Area(FilledArea.Select(pt => new IntPoint((long)pt.X, (long)pt.Y)).ToList());
            }
            catch (Exception)
            {
                area = 0;
            }

            return area;
        }

        public (bool, Vector3 newPos) GetClosestPoint(Vector3 nPos)
        {
            // Needs at least four points here, one more than DistanceToFilledArea; with three or
            // fewer the tuple is (false, zero vector).
            if (FilledArea.Count() > 3)
            {
                var polygon = new PolyLine3(FilledArea, true);
                return (true, polygon.ClosestPoint(nPos));
            }
            return (false, new Vector3());
        }

        public bool Equals(Pattern other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // CollisionArea takes no part in equality, so patterns that differ only there compare
            // equal.
            if (Route.Count != other.Route.Count) return false;
            for (int i = 0; i < other.Route.Count; i++)
            {
                if (!Route[i].Equals(other.Route[i])) return false;
            }

            if (FilledArea.Count != other.FilledArea.Count) return false;
            for (int i = 0; i < other.FilledArea.Count; i++)
            {
                if (!FilledArea[i].Equals(other.FilledArea[i])) return false;
            }

            return true;
        }

        public void CopyFrom(Pattern other)
        {
            // ToList builds new lists, so adding or removing points on one pattern afterwards
            // leaves the other's lists unchanged.
            this.Route = other.Route.ToList();
            this.FilledArea = other.FilledArea.ToList();
            this.CollisionArea = other.CollisionArea.ToList();
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj)) return true;

            // If compare types are not the same, then think the 
            // objects are not the same.
            if (obj.GetType() != this.GetType()) return false;

            return Equals((Pattern)obj);
        }

        public override int GetHashCode()
        {
            return Route.GetHashCode();
        }
    }
}
