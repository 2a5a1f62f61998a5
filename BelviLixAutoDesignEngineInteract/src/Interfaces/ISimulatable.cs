using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Engine.Interact.Interfaces
{
    /// <summary>
    /// An object of the simulation scene graph: placed in its parent's frame, with a size and children.
    /// </summary>
    public interface ISimulatable
    {
        ITransformable<IVector3<double>> Position { get; }
        IDouble3 Size { get; set; }
        double RotationZ { get; set; }
        bool Freeze { get; set; }
        ISimulatable Parent { get; set; }
        int ObjectID { get; set; }
        ObjectType Type { get; set; }
        string Description { get; set; }
        IEnumerable<T> GetChildren<T>(bool recursive = true) where T : ISimulatable;
        void AddChild(ISimulatable child);
    }
}
