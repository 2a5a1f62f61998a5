/*
 * Marks a point on a simulation parent where something connects under the floor. It can also hold
 * a target point and a point to connect to, each with its own flag saying whether the stored value
 * counts. The position is held as a local point, and that point is also the answer to any
 * closest-point query.
 */
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using System;

namespace BelviLix.AutoDesign.Domain.UFH
{
    public class ConnectionPoint : SimulationObject, ICopy<ConnectionPoint>
    {
        /// <summary>
        /// Creates an invalid placeholder with zero size that is not added to the parent's
        /// children.
        /// </summary>
        public ConnectionPoint(ISimulatable parent) : base(parent)
        {
            this.IsValid = false;
            this.Size = new Double3(0.0, 0.0, 0.0);
        }

        /// <summary>
        /// Adds itself to the parent's children only when the parent is not null. It then stores
        /// the position and size and marks itself valid.
        /// </summary>
        public ConnectionPoint(ISimulatable parent, int simBlockRef, Vector3 position, Double3 size)
            : base(parent)
        {
            parent?.AddChild(this);
            this.Position.LocalPoint = position;
            this.Size = size;
            this.IsValid = true;
        }

        /// <summary>
        /// Each flag tells whether the point field after it holds a usable value. When the flag is
        /// false the point may still hold an old value.
        /// </summary>
        public bool ValidTargetPoint;
        public Vector3 TargetPoint;
        public bool ValidConnectToPoint;
        public Vector3 ConnectToPoint;

        public void CopyFrom(ConnectionPoint other)
        {
            // Copies the identity, position, size and validity from the source, but leaves this
            // object's parent in place.
            ObjectID = other.ObjectID;
            Position.CopyFrom(other.Position);
            Size = other.Size;

            // An invalid source leaves this object's old target value in place and only clears the
            // flag. A valid source copies the point and sets the flag.
            if (other.ValidTargetPoint)
            {
                TargetPoint = other.TargetPoint;
                ValidTargetPoint = true;
            }
            else
                ValidTargetPoint = false;

            if (other.ValidConnectToPoint)
            {
                ConnectToPoint = other.ConnectToPoint;
                ValidConnectToPoint = true;
            }
            else
                ValidConnectToPoint = false;
            IsValid = other.IsValid;
        }

        public bool IsValid { get; set; }
        public override bool IsInitialized { get; }
        public override ObjectType Type => ObjectType.UFHConnectionPoint;

        /// <summary>
        /// Ignores the query point and always returns the stored local position.
        /// </summary>
        public override Vector3 GetClosestPoint(Vector3 tP)
        {
            return this.Position.LocalPoint;
        }
    }
}
