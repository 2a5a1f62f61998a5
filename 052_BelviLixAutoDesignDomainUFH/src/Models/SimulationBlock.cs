/*
 * Represents a flat, placed block that carries a routing pattern, its boundary, its pattern
 * options and one connection point, and maps points between the block's local frame and world
 * coordinates. The connection point is stored locally and is snapped onto the pattern whenever it
 * is read in world coordinates. Room lists and obstacle polygons are used to keep that point
 * inside a room or to test whether a straight link to it is blocked. When the size changes, the
 * pattern options are rescaled and the corner points are rebuilt. Copy and Clone move all state
 * between blocks and use read/write flags to refuse overlapping copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Interfaces;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Models;
namespace BelviLix.AutoDesign.Domain.UFH.Models
{
    public class SimulationBlock : SimulationObject, ISimulationGeometry
    {
        #region Constructor
        /// <summary>
        /// Builds a disabled block with an invalid boundary, a connection point owned by this block
        /// and default pattern options.
        /// </summary>
        public SimulationBlock() : base(null)
        {
            FlagEnable = false;
            FlagValidBoundary = false;
            ConnectionPoint = new ConnectionPoint(this);
            PatternOptions = new Routing.PatternOptions();
        }

        /// <summary>
        /// A disabled block returns early, so Size, Position, rotation and PatternOptions keep
        /// their defaults, and ConnectionPoint keeps its initializer value with a null owner.
        /// </summary>
        public SimulationBlock(bool flagEnable, Vector3 position, Vector3 size, float rotation, float[] edgeDistance,
            Direction patternDirection, float fillSpacing, float width, float firstLength = 0, float secondLength = 0,
            float generationAngle = 0, float collisionDistance = 0, bool reverseFillDirection = false) : base(null)
        {
            FlagEnable = flagEnable;
            if (!FlagEnable)
            {
                FlagValidBoundary = false;
                return;
            }

            FlagValidBoundary = true;
            // The block is flat: size.Z is ignored and Z is forced to 0, which Copy also keeps.
            Size = new Double3(size.X, size.Y, 0);
            Position.LocalPoint = position;
            RotationZ = rotation;
            // The connection point starts at the local origin, with fillSpacing given for both X
            // and Y.
            ConnectionPoint = new ConnectionPoint(this, int.MaxValue, new Vector3(0, 0, 0),
                new Double3(fillSpacing, fillSpacing, 0));
            PatternOptions = new Routing.PatternOptions
            {
                EdgeDistance = edgeDistance.ToArray(),
                FillSpacing = fillSpacing,
                PatternDirection = patternDirection,
                Width = width,
                FirstLength = firstLength,
                SecondLength = secondLength,
                GenerationAngleDegrees = generationAngle,
                CollisionDistance = collisionDistance,
                ReverseFillDirection = reverseFillDirection
            };
        }
        #endregion

        #region Public variables

        public bool FlagEnable { get; set; } = true;

        public bool FlagValidBoundary { get; set; } = true;
        
        public int ParentNodeIndex { get; set; } = -1;
        
        public List<int> ChildrenNodeIndices { get; set; } = new List<int>();


        public ConnectionPoint ConnectionPoint { get; set; } = new ConnectionPoint(null);

        public bool IsConnectedToTree { get; set; }

        public override bool IsInitialized => true;

        public Routing.Pattern Pattern { get; set; } = new Routing.Pattern();

        public Boundary Boundary { get; set; } = new Boundary();

        public Routing.PatternOptions PatternOptions { get; set; } = new();

        public int SubSpaceIndex { get; set; } = -1;

        #endregion

        #region Private variables

        /// <summary>
        /// Set on the source block while Copy reads from it; Copy refuses to write into a block
        /// that has this set.
        /// </summary>
        private bool IsBeingRead;

        /// <summary>
        /// Set on the destination block while Copy writes to it; Copy refuses to read from a block
        /// that has this set.
        /// </summary>
        private bool IsBeingWritten;

        #endregion

        #region Public methods

        /// <summary>
        /// The getter snaps the stored local point to the nearest pattern point when Pattern
        /// reports one, but the setter stores the value unsnapped, so reading back a written value
        /// can give a different point.
        /// </summary>
        public Vector3 ConnectionPointPosition
        {
            get
            {
                var localConnectionPoint = ConnectionPoint.Position.LocalPoint;
                var (pointOnPattern, patternPoint) = Pattern.GetClosestPoint(localConnectionPoint);
                if (pointOnPattern)
                {
                    // Use the closest point on Pattern
                    localConnectionPoint = patternPoint;
                }
                return this.TransformToWorldCoords(localConnectionPoint);
            }
            set
            {
                Vector3 localValue = this.TransformToObjectCoords(value);
                ConnectionPoint.Position.LocalPoint = localValue;
            }
        }

        public override ObjectType Type => ObjectType.Block;

        /// <summary>
        /// Returns the diagonal length of Size; for a 3 by 4 block with Z at 0 this is 5.
        /// </summary>
        public float GetSize()
        {
            return (float) new Vector3(Size.X, Size.Y, Size.Z).Norm();
        }

        /// <summary>
        /// Used as the sampling radius in GetRandomPoint; a 3 by 4 block gives 0.75 * 5 = 3.75.
        /// </summary>
        public float GetMaxRadius()
        {
            return 0.75f * GetSize();
        }

        /// <summary>
        /// Only the first room's world outline is used, and the list must hold at least one room
        /// because First is called; nothing changes if any room is not initialized.
        /// </summary>
        public void LimitConnectionPointToRoomBoundary(List<Space> rooms)
        {
            if (!rooms.All(r => r.IsInitialized)) return;
            PolyLine3 roomLine = new PolyLine3(rooms.First().GetWorldPoints(), true);

            if (roomLine.IsInsidePolygon(ConnectionPointPosition, true))
            {
                return; // Already inside
            }

            // Goes through the ConnectionPointPosition setter, so the world point is converted
            // back and stored in local coordinates.
            ConnectionPointPosition = roomLine.ClosestPoint(ConnectionPointPosition);
        }

        /// <summary>
        /// Returns true when the segment from toPoint to the connection point crosses an obstacle
        /// outline, a room outline or this block's filled pattern area. It returns false at once
        /// when the two points are closer than 0.01.
        /// </summary>
        public bool IsConnectionPointBlocked(Vector3 toPoint, List<Space> rooms, List<(int, List<Vector3>)> obstacles)
        {
            bool flag = false;

            if (ConnectionPointPosition.DistanceTo(toPoint) < 0.01f)
            {
                return flag;
            }

            // The work list is a copy, so the appends below leave the caller's obstacle list
            // unchanged.
            var o = obstacles.ToList();
            o.AddRange(rooms.Select(r => (r.ObjectID,
                r.GetWorldPolygon().Vertices.ToList().Select(v => new Vector3(v.X, v.Y, v.Z)).ToList())));

            // The block's own filled area is added only when no obstacle entry already has this
            // block's ObjectID.
            if (!o.Any(o => o.Item1 == ObjectID))
            {
                List<Vector3> patternPoints = this.PatternFilledAreaAsWorldCoords();
                o.Add((ObjectID, patternPoints));
            }

            LineSegment3 connLine = new LineSegment3(toPoint, ConnectionPointPosition);
            for (int i = 0; i < o.Count; i++)
            {
                // Outlines with fewer than 3 distinct vertices are skipped instead of being
                // intersected.
                if (o[i].Item2.Distinct().Count() >= 3)
                {
                    PolyLine3 polyLine3 = new PolyLine3(o[i].Item2, true);
                    List<Vector3> list = new List<Vector3>();
                    // IntersectWithLine fails if polyline is degenerate and doesn't have area
                    polyLine3.IntersectWithLine(connLine, ref list, false);
                    if (list.Count > 0)
                    {
                        flag = true;
                        break;
                    }
                }
            }

            return flag;
        }
        
        /// <summary>
        /// Rescales the pattern options by the ratio of new to old size. For example, a width of 2
        /// with Size.X now 3 gives a ratio of 1.5 and a new width of 3. Lengths 1 and 3 with Size.Y
        /// now 8 give a ratio of 2 and lengths of 2 and 6, so their proportion is kept. A zero or
        /// NaN ratio leaves that dimension as it was.
        /// </summary>
        protected override void OnSizeChanged()
        {
            var widthOld = PatternOptions.Width;
            var lengthOld = PatternOptions.FirstLength + PatternOptions.SecondLength;
            var relWidth = (float) (Size.X / widthOld);
            var relLength = (float) (Size.Y / lengthOld);

            if (MathF.Abs(relWidth) > 0f && !float.IsNaN(relWidth))
            {
                PatternOptions.Width *= relWidth;
            }

            if (MathF.Abs(relLength) > 0f && !float.IsNaN(relLength))
            {
                PatternOptions.FirstLength *= relLength;
                PatternOptions.SecondLength *= relLength;
            }

            // Corner points are rebuilt after the options change, because they are extracted from
            // the updated block.
            Boundary.CornerPoints = SimulationBlockExtensions.ExtractBlockPoints(this);
        }

        public List<Vector3> GetWorldPatternRoutes()
        {
            List<Vector3> localPointsTransformed = new List<Vector3>();
            // Reserves capacity for the route so the transform fills the list without resizing it.
            localPointsTransformed.Capacity = Pattern.Route.Count;
            this.TransformToWorldCoords(Pattern.Route, localPointsTransformed);
            return localPointsTransformed;
        }

        public override Vector3 GetClosestPoint(Vector3 nPoint)
        {
            // Projects onto the outline of the filled pattern area in world coordinates.
            PolyLine3 polyLine3 = new PolyLine3(this.PatternFilledAreaAsWorldCoords(), true);
            return polyLine3.ClosestPoint(nPoint);
        }

        /// <summary>
        /// a0 scales the radius and a1 is a fraction of a full turn. For example, a0 = 0.5 and a1 =
        /// 0.25 give r = 0.5 * GetMaxRadius() and theta = π/2, so the offset is (0, r, 0). The
        /// result is then projected with GetClosestPoint.
        /// </summary>
        public override Vector3 GetRandomPoint(float a0, float a1)
        {
            float r = a0 * GetMaxRadius();
            double theta = 2 * System.Math.PI * a1;
            Vector3 localPoint = new Vector3(Position.LocalValue.X, Position.LocalValue.Y, Position.LocalValue.Z) +
                                 new Vector3(r * System.Math.Cos(theta), r * System.Math.Sin(theta), 0);
            return GetClosestPoint(localPoint);
        }

        public override Vector3 GetRandomSize(float a0, float a1)
        {
            throw new NotSupportedException();
        }

        public SimulationBlock Clone()
        {
            // The loop retries Copy until it succeeds, so the call blocks while the source is
            // flagged as being written.
            SimulationBlock clone = new SimulationBlock();
            bool copyOk = false;
            while (!copyOk)
            {
                copyOk = clone.Copy(this);
            }

            return clone;
        }

        /// <summary>
        /// Compares the fields one by one. Child indices must match in order, Size is compared only
        /// in X and Y, and the connection point is compared by its snapped world position.
        /// PatternOptions are not part of the comparison.
        /// </summary>
        public bool Equals(SimulationBlock other)
        {
            if (ObjectID != other.ObjectID)
            {
                return false;
            }

            if (FlagEnable != other.FlagEnable)
            {
                return false;
            }

            if (FlagValidBoundary != other.FlagValidBoundary)
            {
                return false;
            }

            if (ParentNodeIndex != other.ParentNodeIndex)
            {
                return false;
            }

            if (ChildrenNodeIndices.Count != other.ChildrenNodeIndices.Count)
            {
                return false;
            }

            for (int i = 0; i < other.ChildrenNodeIndices.Count; i++)
            {
                if (ChildrenNodeIndices[i] != other.ChildrenNodeIndices[i])
                {
                    return false;
                }
            }

            if (!ConnectionPointPosition.Equals(other.ConnectionPointPosition))
            {
                return false;
            }

            if (!Boundary.Equals(other.Boundary))
            {
                return false;
            }

            if (!Pattern.Equals(other.Pattern))
            {
                return false;
            }

            if (!Position.LocalValue.Equals(other.Position.LocalValue))
            {
                return false;
            }

            if (Rotation != other.Rotation)
            {
                return false;
            }

            if (!Size.ToPoint2D().Equals(other.Size.ToPoint2D()))
            {
                return false;
            }

            if (IsConnectedToTree != other.IsConnectedToTree)
            {
                return false;
            }

            if (SubSpaceIndex != other.SubSpaceIndex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false without changes when the source is being written or this block is being
        /// read. If an exception occurs, both flags are cleared and false is returned, but fields
        /// copied before the failure stay copied.
        /// </summary>
        public bool Copy(SimulationBlock other)
        {
            try
            {
                if (other.IsBeingWritten)
                {
                    return false;
                }

                if (IsBeingRead)
                {
                    return false;
                }

                // Children are cleared and this block's own ConnectionPoint is re-added, so the
                // existing connection point object is kept and only its values are copied from the
                // source.
                RemoveChildren();

                other.IsBeingRead = true;
                IsBeingWritten = true;

                ObjectID = other.ObjectID;
                FlagEnable = other.FlagEnable;
                FlagValidBoundary = other.FlagValidBoundary;
                ParentNodeIndex = other.ParentNodeIndex;
                // ToList gives the copy its own index list, so later edits do not affect the
                // source.
                ChildrenNodeIndices = other.ChildrenNodeIndices.ToList();

                // Add children to parent. This means that invoking the copy method should have a clone instance
                // already formed and this object passed as a parameter to the copy method.
                AddChild(ConnectionPoint);
                ConnectionPoint.CopyFrom(other.ConnectionPoint);
                Pattern.CopyFrom(other.Pattern);
                Boundary.CopyFrom(other.Boundary);
                Position.CopyFrom(other.Position);
                Rotation = other.Rotation;
                Size = new Double3(other.Size.X, other.Size.Y, 0);
                PatternOptions.CopyFrom(other.PatternOptions);
                IsConnectedToTree = other.IsConnectedToTree;
                SubSpaceIndex = other.SubSpaceIndex;

                other.IsBeingRead = false;
                IsBeingWritten = false;
            }
            catch (Exception)
            {
                other.IsBeingRead = false;
                IsBeingWritten = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves the position and adds only the rotation about Z, in degrees, taken from the first
        /// column of the rotation matrix. For a 90° turn, row0[0] = 0 and row1[0] = 1, so atan2
        /// gives π/2 and adds 90. Size is not changed.
        /// </summary>
        public void ApplyRigidTransformation(RigidTransformation3 cs)
        {
            Vector3 nPos = new Vector3();
            Vector3 currentPos = Position.LocalPoint;
            cs.TransformPoint(ref currentPos, ref nPos);
            Position.LocalPoint = nPos;
            RotationZ = RotationZ + System.Math.Atan2(cs.Rotation.row1[0], cs.Rotation.row0[0]) * 180 / System.Math.PI;
        }

        /// <summary>
        /// The width direction is the forward direction turned +90° in the plane, so forward
        /// (1,0,0) gives width (0,1,0). Without reversal the width is negated to (0,-1,0). With
        /// reversal the forward direction is negated to (-1,0,0) instead. Both vectors are then
        /// rotated into world coordinates.
        /// </summary>
        public (Vector3, Vector3) GetPatternDirection()
        {
            Vector3 forwardDir = PatternOptions.PatternDirection.GetDirection();
            Vector3 widthDir = new Vector3(-forwardDir[1], forwardDir[0], 0);

            if (PatternOptions.ReverseFillDirection)
            {
                forwardDir.Negate();
            }
            else
            {
                widthDir.Negate();
            }


            // Translate to world direction
            widthDir = this.RotateToWorldCoords(widthDir);
            forwardDir = this.RotateToWorldCoords(forwardDir);

            return (forwardDir, widthDir);
        }

        public double PatternAreaDistanceTo(Vector3 roomEntryWorld)
        {
            // The room entry is converted into the block's local frame because Pattern measures
            // distances in local coordinates.
            var areaPoint = this.TransformToObjectCoords(roomEntryWorld);
            return Pattern.DistanceToFilledArea(areaPoint);
        }
        #endregion
    }
}
