using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interact.Enums;

namespace BelviLix.AutoDesign.Engine.Interact.Interfaces
{
    /// <summary>
    /// One node of a simulation result tree.
    /// </summary>
    public interface IResultNode
    {
        List<IResultNode> ChildrenNodes { get; }
        IResultNode ParentNode { get; }
        ObjectType Type { get; }
        int ObjectID { get; }
        string Description { get; set; }
    }
}
