using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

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

        /// <summary>
        /// Solves the tasks of the domain extension with the given configuration.
        /// </summary>
        void Solve(IDomainExtensionMPC mpcExtensions, IMPCSolverConfiguration mpcConf);
    }
}
