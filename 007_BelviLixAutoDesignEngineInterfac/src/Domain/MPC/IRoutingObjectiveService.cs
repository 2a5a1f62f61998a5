namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Stop rule of iterative routing.
    /// </summary>
    public interface IRoutingObjectiveService
    {
        bool IsEnabled { get; }
        bool ContinueRouting(double cCost);
        void Reset();
    }
}
