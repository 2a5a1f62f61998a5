using System.Collections.Generic;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;

namespace BelviLix.AutoDesign.Engine.Interact.Extensions
{
    public static class ResultNodeExtensions
    {
        /// <summary>
        /// The node and all nodes below it, depth first, that are of type T.
        /// </summary>
        public static IEnumerable<T> FlattenTree<T>(this IResultNode node) where T : IResultNode
        {
            if (node == null)
            {
                yield break;
            }

            if (node is T typed)
            {
                yield return typed;
            }

            foreach (var child in node.ChildrenNodes)
            {
                foreach (var descendant in child.FlattenTree<T>())
                {
                    yield return descendant;
                }
            }
        }
    }
}
