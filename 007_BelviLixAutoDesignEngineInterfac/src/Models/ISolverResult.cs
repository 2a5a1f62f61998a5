namespace BelviLix.AutoDesign.Engine.Interfaces.Models
{
    /// <summary>
    /// A result of an engine solver.
    /// </summary>
    public interface ISolverResult
    {
    }
}
