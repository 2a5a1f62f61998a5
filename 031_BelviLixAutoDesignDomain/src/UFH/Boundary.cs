/*
 * Keeps a boundary as an ordered list of 3D corner points and can insert a new corner next to the
 * edge it lies closest to. Equality, hashing and copying all work on the corner sequence in order,
 * so the same corners in a different order or starting point count as a different boundary.
 */
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH
{
    public class Boundary : IEquatable<Boundary>, ICopy<Boundary>
    {
        public List<Vector3> CornerPoints { get; set; } = new();

        /// <summary>
        /// The point goes in right after the start of the nearest edge. For example, with corners
        /// (0,0,0), (10,0,0), (10,10,0), the point (10,5,0) is 5 from the first edge and 0 from the
        /// second, so it is inserted at index 2.
        /// </summary>
        public void InsertPoint(Vector3 newPoint)
        {
            var insertIndex = FindInsertIndex(newPoint);
            CornerPoints.Insert(insertIndex, newPoint);
        }

        public bool Equals(Boundary? other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (CornerPoints.Count != other.CornerPoints.Count)
                return false;
            for (int i = 0; i < other.CornerPoints.Count; i++)
            {
                if (!CornerPoints[i].Equals(other.CornerPoints[i]))
                    return false;
            }
            return true;
        }

        public void CopyFrom(Boundary other)
        {
            // Builds a new list, so later inserts on either boundary do not change the other's
            // list.
            CornerPoints = other.CornerPoints.ToList().ToList();
        }

        public override bool Equals(object? obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((Boundary)obj);
        }

        public override int GetHashCode()
        {
            var hash = new HashCode();
            foreach (var point in CornerPoints)
                hash.Add(point);
            return hash.ToHashCode();
        }

        /// <summary>
        /// Only edges between neighbouring list entries are checked; the edge from the last corner
        /// back to the first is not. With fewer than two corners the loop never runs and 0 is
        /// returned. On equal distances the earlier edge wins, because the test is strictly less
        /// than.
        /// </summary>
        private int FindInsertIndex(Vector3 newPoint)
        {
            var minDistance = double.MaxValue;
            var insertIndex = 0;
            for (int i = 0; i < CornerPoints.Count - 1; i++)
            {
                var segment = new LineSegment3(CornerPoints[i], CornerPoints[i + 1]);
                var curDis = segment.DistanceTo(newPoint);
                if (curDis < minDistance)
                {
                    minDistance = curDis;
                    insertIndex = i + 1;
                }
            }
            return insertIndex;
        }
    }
}
