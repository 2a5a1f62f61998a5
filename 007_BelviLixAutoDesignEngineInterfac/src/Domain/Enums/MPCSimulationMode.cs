/*
 * Simulation modes; SimulationBlock, the only one, is the default value.
 */
namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums
{
    public enum MPCSimulationMode
    {
        SimulationBlock
    }
}
