/*
 * Carries the settings that steer pattern generation: direction, edge offsets, fill spacing,
 * generation angle, segment and collision limits, and fill behaviour flags. Instances are compared
 * field by field and duplicated through CopyFrom. Before building a director and generator around
 * an instance, the router writes MinSegmentLength and RevitAnglesMode into it from the first room.
 */
using System;
using System.Linq;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    public class PatternOptions : IEquatable<PatternOptions>, ICopy<PatternOptions>
    {
        public Direction PatternDirection { get; set; } = Direction.Top;

        public float[] EdgeDistance { get; set; } = new float[4]; // left right top bottom

        public float FillSpacing { get; set; } = 5.0f; // center line spacing in mm

        /// <summary>
        /// Six entries by default. Equals compares the array length first and then compares each
        /// corner with the != operator.
        /// </summary>
        public Vector3[] TwoColdWallGenerationCorners { get; set; } = new Vector3[6];

        /// <summary>
        /// The router compares this against 90, and any other value makes it pass the room wall
        /// points to the route constraints.
        /// </summary>
        public float GenerationAngleDegrees = 90;

        public bool RevitAnglesMode { get; set; }

        /// <summary>
        /// The router overwrites this from the first room's minimum segment length each time it
        /// generates a pattern.
        /// </summary>
        public double MinSegmentLength  = 75; // shortest length a segment must be to close out.

        public float Width;
        public float FirstLength;
        public float SecondLength;
        public float CollisionDistance;
        public bool ReverseFillDirection = false;

        public bool DynamicFillSpacing = true;
        /// <summary>
        /// Returns false at the first difference: the length and contents of EdgeDistance, then of
        /// TwoColdWallGenerationCorners, then each scalar setting and flag in turn. Float fields
        /// use exact comparison, so a FillSpacing of 5.0f and one of 5.001f are unequal.
        /// </summary>
        public bool Equals(PatternOptions other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (EdgeDistance.Length != other.EdgeDistance.Length)
            {
                return false;
            }
            for (int i = 0; i < other.EdgeDistance.Length; i++)
            {
                if (EdgeDistance[i] != other.EdgeDistance[i])
                {
                    return false;
                }
            }
            if (TwoColdWallGenerationCorners.Length != other.TwoColdWallGenerationCorners.Length)
            {
                return false;
            }
            for (int i = 0; i < other.TwoColdWallGenerationCorners.Length; i++)
            {
                if (TwoColdWallGenerationCorners[i] != other.TwoColdWallGenerationCorners[i])
                {
                    return false;
                }
            }
            if (PatternDirection != other.PatternDirection)
            {
                return false;
            }
            if (FillSpacing != other.FillSpacing)
            {
                return false;
            }
            if (GenerationAngleDegrees != other.GenerationAngleDegrees)
            {
                return false;
            }
            if (Width != other.Width)
            {
                return false;
            }
            if (FirstLength != other.FirstLength)
            {
                return false;
            }
            if (SecondLength != other.SecondLength)
            {
                return false;
            }
            if (CollisionDistance != other.CollisionDistance)
            {
                return false;
            }
			if (ReverseFillDirection != other.ReverseFillDirection)
			{
				return false;
			}
            if (DynamicFillSpacing != other.DynamicFillSpacing)
            {
                return false;
            }
            if (RevitAnglesMode != other.RevitAnglesMode)
            {
                return false;
            }
			return true;
        }

        /// <summary>
        /// Copies EdgeDistance into a new array, so later edits to one instance's edge distances
        /// leave the other unchanged. Every other member copied here is assigned directly.
        /// </summary>
        public void CopyFrom(PatternOptions other)
        {
            EdgeDistance = other.EdgeDistance.ToList().ToArray();
            PatternDirection = other.PatternDirection;
            FillSpacing = other.FillSpacing;
            GenerationAngleDegrees = other.GenerationAngleDegrees;
            Width = other.Width;
            FirstLength = other.FirstLength;
            SecondLength = other.SecondLength;
            CollisionDistance = other.CollisionDistance;
            RevitAnglesMode = other.RevitAnglesMode;
            ReverseFillDirection = other.ReverseFillDirection;
            DynamicFillSpacing = other.DynamicFillSpacing;
            TwoColdWallGenerationCorners = other.TwoColdWallGenerationCorners;
        }

        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a base
        /// PatternOptions, even with identical settings.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj.GetType() == GetType() && Equals((PatternOptions)obj);
        }

        public override int GetHashCode()
        {
            // EdgeDistance contributes its contents, so equal options hash the same.
            var hash = new HashCode();
            // Hashes only the direction, the edge distances and the fill spacing. Equals checks
            // all three, so equal options hash alike, while options that differ only in other
            // fields collide.
            hash.Add((int)PatternDirection);
            foreach (float distance in EdgeDistance)
            {
                hash.Add(distance);
            }
            hash.Add(FillSpacing);
            return hash.ToHashCode();
        }
    }
}
