namespace BelviLix.AutoDesign.Engine.Adapter.Enums.Internal
{
    /// <summary>
    /// How a run treats the engine state left by earlier runs: Default reuses it, ClearAndRun drops
    /// it, Dynamic keeps the environment changing between runs, AdvanceCurrentEnvironment continues
    /// the current environment without resetting it.
    /// </summary>
    public enum RunPolicy
    {
        Default,
        ClearAndRun,
        Dynamic,
        AdvanceCurrentEnvironment
    }
}
