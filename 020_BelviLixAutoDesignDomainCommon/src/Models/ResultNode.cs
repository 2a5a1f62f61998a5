/*
 * A node in a result tree that holds an object type and id, a fixed parent link and a mutable list
 * of children.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;

namespace BelviLix.AutoDesign.Domain.Common.Models;

public class ResultNode : IResultNode
{
    public List<IResultNode> ChildrenNodes { get; } = new List<IResultNode>();

    /// <summary>
    /// Storing the parent does not add this node to the parent's ChildrenNodes; callers must link
    /// the child themselves.
    /// </summary>
    public ResultNode(IResultNode parent, ObjectType type, int objectID)
    {
        ParentNode = parent;
        Type = type;
        ObjectID = objectID;
    }

    public IResultNode ParentNode { get; }
    public ObjectType Type { get; }
    public int ObjectID { get; }
    public string? Description { get; set; }
}
