/*
 * Carries the settings that drive pattern generation: direction, four edge distances, fill
 * spacing, generation angle, fill reversal, the dimensions Width, FirstLength, SecondLength and
 * CollisionDistance, and whether spacing may vary. Equality compares every one of these fields
 * exactly. CopyFrom copies each of them and clones the edge-distance array so the two objects do
 * not share it.
 */
using BelviLix.AutoDesign.Display.Enums;
using BelviLix.AutoDesign.Domain.UFH.Interfaces.Enums;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Math.Models;
using System;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    public class PatternOptions : IEquatable<PatternOptions>, ICopy<PatternOptions>
    {
        public PatternOptions()
        {

        }

        public Direction PatternDirection { get; set; } = Direction.Column;
        /// <summary>
        /// Four entries, all zero by default; Equals compares array lengths first, so an array of
        /// any other length never matches one of four.
        /// </summary>
        public float[] EdgeDistance { get; set; } = new float[4];
        public float FillSpacing { get; set; } = 5.0f;
        public float GenerationAngleDegrees = 90.0f;
        public bool ReverseFillDirection = false;

        public float Width;
        public float FirstLength;
        public float SecondLength;
        public float CollisionDistance;

        public bool DynamicFillSpacing = true;

        public bool Equals(PatternOptions other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (EdgeDistance.Length != other.EdgeDistance.Length)
                return false;
            for (int i = 0; i < other.EdgeDistance.Length; i++)
            {
                // Floats are compared exactly, so 5.0 and 5.0000001 count as different settings.
                if (EdgeDistance[i] != other.EdgeDistance[i])
                {
                    return false;
                }
            }

            if (PatternDirection != other.PatternDirection)
                return false;

            if (FillSpacing != other.FillSpacing)
                return false;

            if (GenerationAngleDegrees != other.GenerationAngleDegrees)
                return false;

            if (this.Width != other.Width)
                return false;
            if (this.FirstLength != other.FirstLength)
                return false;
            if (this.SecondLength != other.SecondLength)
                return false;
            if (this.CollisionDistance != other.CollisionDistance)
                return false;
            if (this.ReverseFillDirection != other.ReverseFillDirection)
                return false;

            if (DynamicFillSpacing != other.DynamicFillSpacing)
                return false;

            return true;
        }

        public void CopyFrom(PatternOptions other)
        {
            // Builds a new array rather than sharing the reference, so editing one object's edge
            // distances after copying does not change the other's.
            this.EdgeDistance = other.EdgeDistance.ToList().ToArray();
            this.PatternDirection = other.PatternDirection;
            this.FillSpacing = other.FillSpacing;
            this.GenerationAngleDegrees = other.GenerationAngleDegrees;

            this.Width = other.Width;
            this.FirstLength = other.FirstLength;
            this.SecondLength = other.SecondLength;
            this.CollisionDistance = other.CollisionDistance;
            this.ReverseFillDirection = other.ReverseFillDirection;
            this.DynamicFillSpacing = other.DynamicFillSpacing;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj)) return true;

            // If compare types are not the same, then think the 
            // objects are not the same.
            if (obj.GetType() != this.GetType()) return false;

            return Equals((PatternOptions)obj);
        }

        public override int GetHashCode()
        {
            // Only direction, the edge-distance array and fill spacing feed the hash; the other
            // fields take part only in Equals.
            return HashCode.Combine((int)PatternDirection, EdgeDistance, FillSpacing);
        }
    }
}
