using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.Common.Interfaces
{
    /// <summary>
    /// Geometry held in its object's frame, moved when the object changes parent.
    /// </summary>
    public interface ISimulationGeometry
    {
        void ApplyRigidTransformation(RigidTransformation3 cs);
    }
}
