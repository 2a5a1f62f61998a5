/*
 * A terminal in a space, with a kind and its connection points, each a route point with a
 * connection type.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Parameter
{
    public interface ITerminal : ISpaceObjectBase
    {
        IEnumerable<IConnectionPoint> ConnectionPoints { get; }

        TerminalType Type { get; }
    }
}
