/*
 * MPC implementation of the adapter: it builds MPC solver configurations and lets callers seed
 * custom control and sample values for an environment. GetControlsValueProvider lazily creates an
 * environment data provider from the active MPC extension's simulator. It also keeps one controls
 * value provider per ML mode and picks between them by the flag from the last PrepareForParameter.
 * InitializeActiveDomain must have set an MPC domain extension before any method here runs. Seeded
 * values are held by the provider that the next configuration uses, as long as the ML mode has not
 * changed.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V2.Adapter.Extensions;
using BelviLix.AutoDesign.Engine.V2.Adapter.Models;
using BelviLix.AutoDesign.Engine.V2.Adapter.Services.ML;
using BelviLix.AutoDesign.Engine.V2.Services.Internal;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Services
{
    public class MPCAdapterService : AdapterService, IMPCAdapterService
    {
        #region Fields

        /// <summary>
        /// Created once from the simulator of the extension active at first use, and kept
        /// afterwards.
        /// </summary>
        private IEnvironmentDataProvider _environmentDataProvider;
        private IControlsValueProvider _controlsValueProvider;
        /// <summary>
        /// Kept separately from the plain provider, so switching ML mode between runs reuses each
        /// provider along with the values seeded into it.
        /// </summary>
        private IControlsValueProvider _controlsValueProviderML;

        #endregion Fields

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appServices"></param>
        public MPCAdapterService(IAppServices appServices) : base(appServices)
        {
            
        }

        #endregion Constructors

        #region Public methods
        public void SetInitialControls(string envId, List<float[]> initialControls)
        {
            var cvp = GetControlsValueProvider();
            // Null or empty input is ignored and leaves the provider's existing values in place,
            // although the provider is still created.
            if (initialControls != null && initialControls.Any())
            {
                cvp.SetCustomControlValues(envId, initialControls);
            }
        }

        public void SetInitialSamples(string envId, Dictionary<string, float[]> initialsamples)
        {
            var cvp = GetControlsValueProvider();
            if (initialsamples != null && initialsamples.Any())
            {
                cvp.SetCustomSampleValues(envId, initialsamples);
            }
        }
        #endregion Public methods

        #region Protected methods
        private IControlsValueProvider GetControlsValueProvider()
        {
            // The active extension must implement IDomainExtensionMPC when the environment
            // provider is first created, because its Simulator is read here.
            var de = ActiveDomainService.DomainExtension as IDomainExtensionMPC;

            if (_environmentDataProvider == null)
            {
                _environmentDataProvider = new EnvironmentDataProvider(de.Simulator);
            }


            if (_controlsValueProvider == null && !MLEnabled)
            {
                _controlsValueProvider = new ControlsValueProvider(_environmentDataProvider, null);
            }

            if (_controlsValueProviderML == null && MLEnabled)
            {
                // Only the ML provider gets a prediction service; the plain one is built with null
                // in that place.
                var predProvider = new DomainMLPredictionService(ActiveDomain);
                _controlsValueProviderML = new ControlsValueProvider(_environmentDataProvider, predProvider);
            }

            return MLEnabled ? _controlsValueProviderML : _controlsValueProvider;
        }

        protected override ISolverConfiguration GetSolverConfiguration(RunPolicy policy)
        {
            var domain = ActiveDomain;
            // Each call builds a new configuration and classifier service but reuses the cached
            // controls value provider.
            var mpcSolverConfiguration = new MPCSolverConfiguration(
                GetControlsValueProvider(),
                new MLClassifierService(domain))
            {
                MaxResultsPerGoal = BelviLix.AutoDesign.Engine.Adapter.DefaultValues.MPC.MaxResultsPerGoal,
                ResetEnvironment = policy != RunPolicy.AdvanceCurrentEnvironment,
                ResetHistory = policy != RunPolicy.AdvanceCurrentEnvironment
            };

            return mpcSolverConfiguration;
        }

        #endregion Protected methods


    }
}
