/*
 * Keeps an ordered list of corner points as a polyline boundary, and places each new point next to
 * the segment it lies closest to. Equality and hashing both compare the points position by
 * position, so the same points in another order make a different boundary.
 */
using BelviLix.AutoDesign.Math.Models;
using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.Common.Models
{
    public class Boundary : IEquatable<Boundary>, Engine.Interfaces.Domain.ICopy<Boundary>
    {
        #region Public properties
        
        public List<Vector3> CornerPoints { get; set; } = new List<Vector3>();
        
        #endregion
        #region Public methods

        public void InsertPoint(Vector3 newPoint)
        {
            // Example: with corners (0,0,0), (10,0,0), (10,10,0), the new point (5,1,0) is 1 from
            // the first segment and 5 from the second, so the index is 1 and the point goes
            // between the first two corners.
            int insertIndex = FindInsertIndex(newPoint);

            CornerPoints.Insert(insertIndex, newPoint);
        }

        public bool Equals(Boundary other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (CornerPoints.Count != other.CornerPoints.Count)
            {
                return false;
            }

            for (int i = 0; i < other.CornerPoints.Count; i++)
            {
                if (!CornerPoints[i].Equals(other.CornerPoints[i]))
                {
                    return false;
                }
            }
            
            return true;
        }

        public void CopyFrom(Boundary other)
        {
            // Builds a new list, so later inserts on either boundary leave the other's list
            // unchanged.
            CornerPoints = new List<Vector3>(new List<Vector3>(other.CornerPoints));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((Boundary) obj);
        }

        public override int GetHashCode()
        {
            // Hashes the points in order, matching the equality comparison.
            HashCode hash = new HashCode();
            foreach (Vector3 point in CornerPoints)
            {
                hash.Add(point);
            }
            return hash.ToHashCode();
        }

        #endregion
        #region Private methods
        
        /// <summary>
        /// Only segments between consecutive entries are checked, not one from the last point back
        /// to the first. With fewer than two points the index stays 0 and the point is inserted at
        /// the front. On a tie the earliest segment wins because the comparison is strict.
        /// </summary>
        private int FindInsertIndex(Vector3 newPoint)
        {
            double minDistance = double.MaxValue;
            int index = 0;
            
            for (int i = 0; i < CornerPoints.Count - 1; i++)
            {
                LineSegment3 line = new LineSegment3(CornerPoints[i], CornerPoints[i + 1]);
                double dist = line.DistanceTo(newPoint);
                if (dist < minDistance)
                {
                    minDistance = dist;
                    index = i + 1;
                }
            }

            return index;
        }
        
        #endregion
    }
}
