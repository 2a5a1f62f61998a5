/*
 * Adapts the MPC-based domain. It passes initial controls and samples to a controls value provider
 * and builds the MPC solver configuration from that provider. The providers are created lazily on
 * first use from the active domain extension's simulation and then reused. There is one plain
 * provider and one backed by an ML prediction service, and MLEnabled picks between them.
 * InitializeActiveDomain and PrepareForParameter must run first, because the provider needs
 * ActiveDomainService and the ML flag.
 */
using BelviLix.AutoDesign.AppInterfaces;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter;
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Services;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.V2.Adapter.Models;
using BelviLix.AutoDesign.Engine.V2.Adapter.Services.ML;
using BelviLix.AutoDesign.Engine.V1.Services.Internal;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Numerics;
using BelviLix.AutoDesign.Viewer.UI.Developer.Services;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Services;

public class MPCAdapterService : AdapterService, IMPCAdapterService
{
    /// <summary>
    /// This is created once, from the first active extension's simulation, and kept even if
    /// InitializeActiveDomain later switches the provider.
    /// </summary>
    private IEnvironmentDataProvider _environmentDataProvider;
    private IControlsValueProvider _controlsValueProvider;
    /// <summary>
    /// This separate cached provider for ML mode lets a change of the ML flag between parameters
    /// switch providers without rebuilding either one.
    /// </summary>
    private IControlsValueProvider _controlsValueProviderML;

    public MPCAdapterService(IAppServices appServices) : base(appServices)
    {
    }

    public void SetInitialControls(string envId, List<float[]> initialControls)
    {
        var controlsValueProvider = GetControlsValueProvider();

        // For null or empty input the provider is still created, but nothing is passed to it.
        if (initialControls != null && initialControls.Any())
        {
            controlsValueProvider.SetCustomControlValues(envId, initialControls);
        }
    }

    public void SetInitialSamples(string envId, Dictionary<string, float[]> initialsamples)
    {
        var controlsValueProvider = GetControlsValueProvider();
        if (initialsamples != null && initialsamples.Any())
        {
            controlsValueProvider.SetCustomSampleValues(envId, initialsamples);
        }
    }

    private IControlsValueProvider GetControlsValueProvider()
    {
        // The extension must implement IDomainExtensionMPC so that its Simulation can be read.
        IDomainExtensionMPC domainExtension = ActiveDomainService.DomainExtension as IDomainExtensionMPC;

        if (_environmentDataProvider == null)
        {
            _environmentDataProvider = new EnvironmentDataProvider(domainExtension.Simulation);
        }

        // Only the provider for the current ML mode is created, and the other one stays null until
        // a parameter switches modes.
        if (_controlsValueProvider == null && !MLEnabled)
        {
            _controlsValueProvider = new ControlsValueProvider(_environmentDataProvider, null);
        }

        if (_controlsValueProviderML == null && MLEnabled)
        {
            _controlsValueProviderML = new ControlsValueProvider(_environmentDataProvider, new DomainMLPredictionService(ActiveDomain));
        }

        return MLEnabled ? _controlsValueProviderML : _controlsValueProvider;
    }

    protected override ISolverConfiguration GetSolverConfiguration(RunPolicy policy)
    {
        // The Dynamic policy keeps the environment and history between runs, and every other
        // policy resets both. A new MLClassifierService is built on every call, while the controls
        // provider is reused.
        return new MPCSolverConfiguration(GetControlsValueProvider(), new MLClassifierService(ActiveDomain))
        {
            MaxResultsPerGoal = DefaultValues.MPC.MaxResultsPerGoal,
            ResetEnvironment = policy != RunPolicy.Dynamic,
            ResetHistory = (policy != RunPolicy.Dynamic)
        };
    }
}
