using BelviLix.AutoDesign.Engine.Interact.Interfaces;

namespace BelviLix.AutoDesign.Domain.Common.Interfaces
{
    /// <summary>
    /// Gives the object whose nested transformation places a value in the world.
    /// </summary>
    public interface ITransformationParent
    {
        ISimulatable TransformationParent { get; }
    }
}
