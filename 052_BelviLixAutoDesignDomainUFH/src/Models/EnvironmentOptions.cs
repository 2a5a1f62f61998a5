/*
 * Carries the state dimension setting for an MPC environment.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Models
{
    internal class EnvironmentOptions : IEnvironmentOptions
    {
        public int StateDimension { get; set; }
    }
}
