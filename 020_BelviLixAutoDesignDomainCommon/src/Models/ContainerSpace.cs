/*
 * Defines a simulated 3D object whose object type starts as Zone and which always reports itself
 * as initialized.
 */
using System;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;

namespace BelviLix.AutoDesign.Domain.Common.Models
{
    public class ContainerSpace : Simulation3DObject, Engine.Interfaces.Domain.ICopy<ContainerSpace>, IEquatable<ContainerSpace>
    {
        public ContainerSpace(ISimulatable parent) : base(parent) { }
        
        public override ObjectType Type { get; set; } = ObjectType.Zone;
        
        public override bool IsInitialized => true;

        public void CopyFrom(ContainerSpace other)
        {
            // Type is copied before the base copy, and Equals checks it before deferring to the
            // base comparison.
            Type = other.Type;
            
            base.CopyFrom(other);
        }

        public bool Equals(ContainerSpace other)
        {
            if (!Type.Equals(other.Type))
            {
                return false;
            }

            return base.Equals(other);
        }
        
    }
}
