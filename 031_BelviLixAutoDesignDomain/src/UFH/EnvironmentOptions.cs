/*
 * Holds the state dimension setting exposed through IEnvironmentOptions.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Domain.UFH
{
    internal class EnvironmentOptions : IEnvironmentOptions
    {
        public int StateDimension { get; set; }
    }
}
