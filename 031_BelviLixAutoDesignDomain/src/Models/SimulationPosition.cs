/*
 * Stores a point in local coordinates and converts it to and from world coordinates. The
 * conversion uses the nested rigid transformation of the owner's own transformation parent. World
 * results pass through a reused scratch vector and array, so GetWorldDoubleArray returns the same
 * array on every call, overwritten by the next call. Without a transformation parent, world and
 * local values are equal.
 */
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Interfaces;
using BelviLix.AutoDesign.Engine.Common;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.Models
{
    public class SimulationPosition : ITransformable<IVector3<double>>, ICopy<SimulationPosition>
    {
        /// <summary>
        /// Owner whose TransformationParent supplies the frame for world conversions.
        /// </summary>
        private ITransformationParent transParent;

        public SimulationPosition(ITransformationParent parent, double x, double y, double z)
        {
            worldArray = new double[3];
            transParent = parent;
            localPoint = new Vector3(x, y, z);
        }

        /// <summary>
        /// Reused for every world conversion, so its contents change on each call.
        /// </summary>
        private double[] worldArray;

        /// <summary>
        /// Scratch vector shared by GetWorldDoubleArray and SetByWorldValue.
        /// </summary>
        private Vector3 helperPoint;
        private Vector3 localPoint;
        public Vector3 LocalPoint
        {
            get => localPoint;
            set => localPoint = value;
        }

        public IVector3<double> LocalValue
        {
            get => localPoint;
        }

        public void SetByLocalPoint(double x, double y, double z)
        {
            localPoint.X = x;
            localPoint.Y = y;
            localPoint.Z = z;
        }

        public IVector3<double> GetWorldValue()
        {
            // Copies the shared array into a new vector, so the result is not overwritten by later
            // calls.
            var pt = GetWorldDoubleArray();
            return new Vector3(pt[0], pt[1], pt[2]);
        }

        public double[] GetWorldDoubleArray()
        {
            helperPoint.X = localPoint.X;
            helperPoint.Y = localPoint.Y;
            helperPoint.Z = localPoint.Z;

            // With no owner or no transformation parent, cs is null and helperPoint keeps the
            // local copy.
            var cs = transParent?.TransformationParent?.GetNestedRigidTransformation();

            cs?.TransformPoint(ref localPoint, ref helperPoint);

            worldArray[0] = helperPoint.X;
            worldArray[1] = helperPoint.Y;
            worldArray[2] = helperPoint.Z;

            // Callers that keep this array see it change on the next call.
            return worldArray;
        }

        public void SetByWorldValue(IVector3<double> pos)
        {
            // Without an owner the world value is ignored and the local point stays unchanged.
            if (transParent == null)
                return;

            if (transParent.TransformationParent == null)
                localPoint = new Vector3(pos.X, pos.Y, pos.Z);
            else
            {
                var cs = transParent.TransformationParent.GetNestedRigidTransformation();
                // Inverted so the world point maps back into the parent's local frame.
                cs.Invert();
                var newPoint = new Vector3(pos.X, pos.Y, pos.Z);
                cs.TransformPoint(ref newPoint, ref helperPoint);
                localPoint = helperPoint;
            }
        }

        public void CopyFrom(SimulationPosition other)
        {
            // Only the local coordinates are copied; the owner stays the same.
            localPoint = other.localPoint;
        }
    }
}
