namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums
{
    /// <summary>
    /// How a domain's tasks are searched. Mpc and MonteCarlo are other names of the same sampling
    /// method (MPC) used by the engine's callers.
    /// </summary>
    public enum SearchMethod
    {
        Default,
        MPC,
        Mpc = MPC,
        MonteCarlo = MPC
    }
}
