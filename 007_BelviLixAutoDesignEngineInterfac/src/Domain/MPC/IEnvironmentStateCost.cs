using System.Collections.Generic;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// The cost of one step, as named components.
    /// </summary>
    public interface IEnvironmentStateCost
    {
        int Step { get; }
        float Cost { get; }
        List<ICostComponent> CostComponents { get; }
    }
}
