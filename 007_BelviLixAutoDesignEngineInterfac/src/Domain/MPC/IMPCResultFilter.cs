namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Decides whether a result is kept.
    /// </summary>
    public interface IMPCResultFilter
    {
        bool AllowResult(IMPCSolverResult resEntry);
    }
}
