/*
 * Holds a point in the local frame of a transformation parent and converts it to and from world
 * coordinates through the parent's nested rigid transformation. The local point is the stored
 * state. World values are computed on each request by transforming into the helper point and
 * copying the result into a reused three-element array. SetByWorldValue applies the inverted
 * transformation to write the local point back. When the parent chain has no transformation, world
 * and local coordinates coincide.
 */
using BelviLix.AutoDesign.Domain.Common.Interfaces;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Domain.Models
{
    public class SimulationPosition : ITransformable<IVector3<double>>, ICopy<SimulationPosition>
    {
        private ITransformationParent transParent = null!;
        /// <summary>
        /// Reused buffer returned by GetWorldDoubleArray; every call overwrites it, so a caller
        /// holding an earlier result sees it change.
        /// </summary>
        private double[] worldArray;
        private Vector3 helperPoint;
        private Vector3 localPoint;

        public SimulationPosition(ITransformationParent parent, double x, double y, double z)
        {
            worldArray = new double[3];
            transParent = parent;
            localPoint = new Vector3(x, y, z);
        }
        
        public Vector3 LocalPoint { get => localPoint; set => localPoint = value; }
        public IVector3<double> LocalValue => localPoint;
        
        public void SetByLocalPoint(double x, double y, double z)
        {
            localPoint.X = x;
            localPoint.Y = y;
            localPoint.Z = z;
        }

        /// <summary>
        /// WARNING! slow allocation of IVector3 interface! 
        /// </summary>
        /// <returns>world transformed value.</returns>
        public IVector3<double> GetWorldValue()
        {
            double[] world = GetWorldDoubleArray();
            return new Vector3(world[0], world[1], world[2]);
        }
        
        public double[] GetWorldDoubleArray()
        {
            // Seeding the helper with the local point makes the result equal the local point when
            // no transformation is found and TransformPoint is skipped.
            helperPoint.X = localPoint.X;
            helperPoint.Y = localPoint.Y;
            helperPoint.Z = localPoint.Z;
            
            RigidTransformation3? transform = transParent?.TransformationParent?.GetNestedRigidTransformation();
            transform?.TransformPoint(ref localPoint, ref helperPoint);
            
            worldArray[0] = helperPoint.X;  
            worldArray[1] = helperPoint.Y;
            worldArray[2] = helperPoint.Z;
            return worldArray; 
        }

        public void SetByWorldValue(IVector3<double> pos)
        {
            // Without a transformation parent the call does nothing and the local point keeps its
            // value.
            if (transParent == null)
                return;
            
            if (transParent?.TransformationParent == null)
            {
                localPoint = new Vector3(pos.X, pos.Y, pos.Z);
                return;
            }

            RigidTransformation3 invert = transParent.TransformationParent.GetNestedRigidTransformation();
            
            invert.Invert();

            Vector3 input = new Vector3(pos.X, pos.Y, pos.Z);
            invert.TransformPoint(ref input, ref helperPoint);
            localPoint = helperPoint;

        }

        public void CopyFrom(SimulationPosition other)
        {
            localPoint = other.localPoint;
        }
    }
}
