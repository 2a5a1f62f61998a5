/*
 * Declares how a caller drives one design domain of a plug-in: set the active domain with its
 * service provider, prepare a model as the parameter, then run it by a policy or by an explicit
 * solver configuration.
 */
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Services;
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services
{
    /// <summary>
    /// Runs one design domain of an engine-major plug-in.
    /// </summary>
    public interface IAdapterService
    {
        void InitializeActiveDomain(DesignDomain designDomain, DomainServiceProvider dsp);

        bool PrepareForParameter(IMADModel parameter);

        IMADResult Run(RunPolicy policy);

        /// <summary>
        /// Overload that runs with a given solver configuration instead of a run policy.
        /// </summary>
        IMADResult Run(IEngineSolverConfiguration conf);

        DesignDomain GetActiveDomain();

        IMADParameter GetActiveParameter();
    }
}
