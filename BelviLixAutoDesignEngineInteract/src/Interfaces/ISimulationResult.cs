using BelviLix.AutoDesign.Engine.Interact.Enums;

namespace BelviLix.AutoDesign.Engine.Interact.Interfaces
{
    /// <summary>
    /// A simulation result as a tree of nodes.
    /// </summary>
    public interface ISimulationResult
    {
        IResultNode ResultRoot { get; }
        void GenerateObjectIds();
        IResultNode FindNodeById(int id);
        T FindNodeByType<T>(int order = 0) where T : IResultNode;
        IResultNode FindByObjectType(ObjectType type);
    }
}
