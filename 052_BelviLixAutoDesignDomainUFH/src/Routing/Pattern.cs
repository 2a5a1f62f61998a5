/*
 * Holds a routed pattern as three point lists: the route polyline, the outline of the area it
 * fills, and a collision outline. Each query on the filled area builds a new closed PolyLine3 from
 * FilledArea. Its size comes from ClipperLib on integer-truncated coordinates. Equality and
 * hashing use Route and FilledArea in order, and CollisionArea takes part in neither.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Math.Models;
using ClipperLib;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    public class Pattern : IEquatable<Pattern>, ICopy<Pattern>
    {
        public List<Vector3> Route { get; set; } = new List<Vector3>();
        public List<Vector3> FilledArea { get; set; } = new List<Vector3>();
        public List<Vector3> CollisionArea { get; set; } = new List<Vector3>();

        /// <summary>
        /// Returns -1 when FilledArea has fewer than three points, since no closed outline can be
        /// formed; otherwise returns the distance from localPoint to the nearest point on the
        /// closed outline.
        /// </summary>
        public double DistanceToFilledArea(Vector3 localPoint)
        {
            if (FilledArea.Count < 3)
            {
                return -1;
            }

            var pline = new PolyLine3(FilledArea, true);
            
            localPoint.DistanceTo(pline.ClosestPoint(localPoint)) ;
            return localPoint.DistanceTo(pline.ClosestPoint(localPoint));
        }

        public double GetFilledAreaSize()
        {
            double area = 0;
            try
            {

                // Each coordinate is truncated to a long, so (2.7, 3.9) becomes (2, 3). A 10 by 10
                // square gives 100, with the sign following the vertex order.
                area = Clipper.Area(FilledArea.Select(pt => new IntPoint((long)pt.X, (long)pt.Y)).ToList());
               
            }
            catch (Exception)
            {
                // Any exception from the conversion or the area call is reported as a size of 0.
                area = 0;
            }
            return area;
        }

        /// <summary>
        /// Needs more than three points, so a three-point outline returns (false, zero vector) here
        /// even though DistanceToFilledArea accepts it.
        /// </summary>
        public (bool, Vector3) GetClosestPoint(Vector3 nPos)
        {
            if (FilledArea.Count() > 3)
            {
                var pline = new PolyLine3(FilledArea, true);
                return (true, pline.ClosestPoint(nPos));
            }

            return (false, new Vector3());
        }

        /// <summary>
        /// Compares Route and then FilledArea element by element, so the same points in a different
        /// order make the patterns unequal.
        /// </summary>
        public bool Equals(Pattern other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (Route.Count != other.Route.Count)
            {
                return false;
            }
            for (int i = 0; i < other.Route.Count; i++)
            {
                if (!Route[i].Equals(other.Route[i]))
                {
                    return false;
                }
            }
            if (FilledArea.Count != other.FilledArea.Count)
            {
                return false;
            }
            for (int i = 0; i < other.FilledArea.Count; i++)
            {
                if (!FilledArea[i].Equals(other.FilledArea[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gives this instance new lists holding other's points, so adding or removing points on
        /// one instance does not change the other's lists.
        /// </summary>
        public void CopyFrom(Pattern other)
        {
            Route = other.Route.ToList();
            FilledArea = other.FilledArea.ToList();
            CollisionArea = other.CollisionArea.ToList();
        }

		public override bool Equals(object? obj)
        {
            if (obj is null) { return false; }

            if (ReferenceEquals(this, obj)) { return true; }

            return obj.GetType() == GetType() && 
        		Equals((Pattern)obj);
        }

        public override int GetHashCode()
        {
            // Combines the point hashes of Route and FilledArea in order, matching Equals.
            unchecked
            {
                int hash = 17;
                foreach (var pt in Route)
                {
                    hash = hash * 31 + pt.GetHashCode();
                }
                foreach (var pt in FilledArea)
                {
                    hash = hash * 31 + pt.GetHashCode();
                }
                return hash;
            }
        }
	}
}
