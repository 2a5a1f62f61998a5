using System.Collections.Generic;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories
{
    /// <summary>
    /// Gives the comparer that decides whether two option sets of a domain need a fresh engine state.
    /// </summary>
    public interface IOptionsComparerFactory
    {
        IEqualityComparer<IOptions> Create(DesignDomain domain);
    }
}
