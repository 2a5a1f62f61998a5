namespace BelviLix.AutoDesign.Engine.Interfaces.MPC
{
    /// <summary>
    /// Custom MPC solver.
    /// </summary>
    public interface IMPCSolver
    {
        /// <summary>
        /// Value of the last seen classification confidence.
        /// </summary>
        float LastSeenConfidence { get; }
    }
}
