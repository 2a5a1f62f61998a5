/*
 * Models a sized connection marker in the simulation tree, with a validity flag and two optional
 * vectors, the target point and the connect-to point. Each optional vector is paired with a bool
 * that says whether it holds a value. The full constructor attaches the marker to its parent and
 * marks it valid. The parent-only constructor does not call AddChild itself and leaves the marker
 * invalid with zero size. CopyFrom takes over another marker's identity, position, size, vectors
 * and validity.
 */
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Models
{
    public class ConnectionPoint : SimulationObject, ICopy<ConnectionPoint>
    {
        public bool ValidTargetPoint;
        public Vector3 TargetPoint;

        public bool ValidConnectToPoint;
        public Vector3 ConnectToPoint;

        #region Constructors
        /// <summary>
        /// Builds an invalid, zero-sized placeholder that a later CopyFrom can fill.
        /// </summary>
        public ConnectionPoint(ISimulatable parent) : base(parent)
        {
            IsValid = false;
            Size = new Double3(0, 0, 0);
        }

        public ConnectionPoint(ISimulatable parent, int simBlockRef, Vector3 position, Double3 size) : base(parent)
        {
            // The null-conditional call lets a marker be built without a parent; it is then
            // positioned but attached to nothing.
            parent?.AddChild(this);

            Position.LocalPoint = position;
            Size = size;

            IsValid = true;
        }

        public void CopyFrom(ConnectionPoint other)
        {
            // Copying ObjectID makes this marker share the source's identity, not just its
            // geometry.
            ObjectID = other.ObjectID;
            Position.CopyFrom(other.Position);
            Size = other.Size;

            if (other.ValidTargetPoint)
            {
                TargetPoint = other.TargetPoint;
                ValidTargetPoint = true;
            }
            else
            {
                // Only the flag is cleared; TargetPoint keeps whatever value it held before the
                // copy.
                ValidTargetPoint = false;
            }

            // When the source is valid, the vector is copied and ValidConnectToPoint is set.
            // The same holds for ValidTargetPoint above.
            if (other.ValidConnectToPoint)
            {
                ConnectToPoint = other.ConnectToPoint;
                ValidConnectToPoint = true;
            }
            else
            {
                ValidConnectToPoint = false;
            }

            IsValid = other.IsValid;
        }
        #endregion

        #region SimulationObject
        /// <summary>
        /// Reports false for every instance.
        /// </summary>
        public override bool IsInitialized => false;

        public override ObjectType Type => ObjectType.MepConnectionMarker;

        public bool IsValid { get; set; }

        public override Vector3 GetRandomPoint(float a0, float a1)
        {
            throw new System.NotSupportedException();
        }

        public override Vector3 GetRandomSize(float a0, float a1)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Returns the local position whatever query point is given, treating the marker as a
        /// single point.
        /// </summary>
        public override Vector3 GetClosestPoint(Vector3 tP)
        {
            return Position.LocalPoint;
        }

        #endregion
    }
}
