/*
 * Base for simulation result sets that keep results in a tree under a fixed root node. Subclasses
 * assign object ids through GenerateObjectIds, and lookups flatten the tree from the root to
 * search by id, node type or object type.
 */
using System.Linq;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interact.Extensions;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;

namespace BelviLix.AutoDesign.Domain.Common.Models;

public abstract class SimulationResult : ISimulationResult
{
    public IResultNode ResultRoot { get; }
    public abstract void GenerateObjectIds();

    public SimulationResult()
    {
        // The root is created with no parent, the Root object type and int.MinValue as its id.
        ResultRoot = new ResultNode(null, ObjectType.Root, int.MinValue) { Description = "Simulation Results" };
    }

    public virtual IResultNode FindNodeById(int id)
    {
        return ResultRoot.FlattenTree<IResultNode>().FirstOrDefault(n => n.ObjectID == id);
    }

    public T FindNodeByType<T>(int order = 0) where T : IResultNode
    {
        // ElementAt throws when fewer than order + 1 nodes of type T are found, unlike the other
        // lookups, which return null.
        return ResultRoot.FlattenTree<T>().ElementAt(order);
    }

    public IResultNode FindByObjectType(ObjectType type)
    {
        // Returns only the first node whose Type matches, or null if none does.
        return ResultRoot.FlattenTree<IResultNode>().FirstOrDefault(n => n.Type == type);
    }
}
