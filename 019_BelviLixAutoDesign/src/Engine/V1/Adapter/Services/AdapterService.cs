/*
 * Holds one active design domain and its domain service provider, hands the input parameter to the
 * domain extension, runs the domain's solver and turns the routing results into a MAD result.
 * Callers must first set the domain and provider with InitializeActiveDomain, and then call
 * PrepareForParameter, which also records whether ML is enabled. Either Run overload then
 * dispatches on ActiveDomain. The policy-based Run gets its solver configuration from the subclass
 * hook GetSolverConfiguration, while the configuration-based Run passes the caller's configuration
 * straight to the solver. Both paths end in ConvertToMAD, which reads the active parameter back
 * from the domain extension.
 */
using System;
using System.Collections.Generic;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Extensions;
using BelviLix.AutoDesign.Engine.Adapter.Extensions.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Services;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Result;
using BelviLix.AutoDesign.Engine.V2.Adapter.Extensions;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Models.Extensions;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Services;

public abstract class AdapterService : IAdapterService
{
    private IAppServices _appServices;
    /// <summary>
    /// Only PrepareForParameter sets this flag, and it keeps that value until the next call. It
    /// starts out false.
    /// </summary>
    private bool _mlEnabled;

    #region Legacy Solve Methods
    protected AdapterService(IAppServices appServices)
    {
        _appServices = appServices;
    }

    /// <summary>
    /// Until InitializeActiveDomain is called, this holds the default value of DesignDomain.
    /// </summary>
    protected DesignDomain ActiveDomain { get; private set; }

    protected DomainServiceProvider? ActiveDomainService { get; private set; }

    protected bool MLEnabled => _mlEnabled;

    /// <summary>
    /// The domain and the provider are replaced together, and nothing checks that the provider
    /// belongs to the domain.
    /// </summary>
    public void InitializeActiveDomain(DesignDomain designDomain, DomainServiceProvider dsp)
    {
        ActiveDomain = designDomain;
        ActiveDomainService = dsp;
    }

    public bool PrepareForParameter(IMADModel parameter)
    {
        // Without a provider there is no domain extension to receive the parameter, so this throws
        // SolverServiceNotFound before any logging.
        if (ActiveDomainService == null)
        {
            throw _appServices.ExceptionFactory.Create(AutoDesign.Common.Enums.ErrorLevel.Error, ErrorCode.SolverServiceNotFound);
        }

        _appServices.Logger.LogMessage(MessageCode.InitializingInputParameterStarted);
        // The flag is true only when the model is also an IMADParameter that reports ML enabled.
        // Any other IMADModel leaves it false, and subclasses use the flag to pick their controls
        // provider.
        _mlEnabled = parameter is IMADParameter parameter1 && parameter1.IsMLEnabled();

        ActiveDomainService.GetDomainExtension().InitializeParameter(parameter);
        // The method always returns true on success, and failures come out as exceptions.
        return true;
    }

    public IMADResult Run(RunPolicy policy)
    {
        DesignDomain activeDomain = ActiveDomain;

        // The domain is read once, so each case runs the solve method matching that value. Any
        // value outside the three known domains raises ArgumentOutOfRangeException.
        return activeDomain switch
        {
            DesignDomain.RadiatorHeating => SolveRadiatorConnectionsProblem(policy),
            DesignDomain.UnderfloorHeating => SolveUnderFloorHeatingProblem(policy),
            DesignDomain.HeatingCoolingDevices => SolveHeatingCoolingDevProblem(policy),
            _ => throw new ArgumentOutOfRangeException($"Unknown design domain '{ActiveDomain:G}'.")
        };
    }
    #endregion

    /// <summary>
    /// Has enough information to be solved directly
    /// Adds logic for running problems for each domain
    /// logic is contained here instead of in services underneath, since we dont want to expose domaine logic in services
    /// </summary>
    /// <exception cref="NotImplementedException"></exception>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public IMADResult Run(IEngineSolverConfiguration conf)
    {
        switch (ActiveDomain)
        {
            case DesignDomain.RadiatorHeating:
                throw new NotImplementedException();
            case DesignDomain.UnderfloorHeating:
            case DesignDomain.HeatingCoolingDevices:
                DomainServiceProvider dsp = ActiveDomainService;
                // The 'as' cast gives null when conf is not an ISolverConfiguration, and that null
                // is what Solve receives.
                var results = dsp.GetSolverService().Solve(conf as ISolverConfiguration);
                return ConvertToMAD(results);
            default:
                throw new ArgumentOutOfRangeException($"Unknown design domain '{ActiveDomain:G}'.");
        }
    }

    public DesignDomain GetActiveDomain()
    {
        return ActiveDomain;
    }

    /// <summary>
    /// This returns null when there is no provider, when the extension or its parameter is null, or
    /// when the parameter is not an IMADParameter.
    /// </summary>
    public IMADParameter GetActiveParameter()
    {
        if (ActiveDomainService == null)
        {
            return null;
        }

        var res = ActiveDomainService?.GetDomainExtension()?.GetActiveParameter();
        return res as IMADParameter;
    }

    #region Private Member Functions
    private IMADResult SolveUnderFloorHeatingProblem(RunPolicy policy)
    {
        if (ActiveDomain != DesignDomain.UnderfloorHeating)
        {
            throw new InvalidOperationException($"Invalid active domain ({ActiveDomain}). Should be \"{DesignDomain.UnderfloorHeating}\"");
        }

        // The subclass decides how the policy is turned into a configuration.
        ISolverConfiguration activeConfiguration = GetSolverConfiguration(policy);
        List<IRoutingResult> results = ActiveDomainService.GetSolverService().Solve(activeConfiguration);

        return ConvertToMAD(results);
    }

    private IMADResult SolveRadiatorConnectionsProblem(RunPolicy policy)
    {
        if (ActiveDomain != DesignDomain.RadiatorHeating)
        {
            throw new InvalidOperationException($"Invalid active domain ({ActiveDomain}). Should be \"{DesignDomain.RadiatorHeating}\"");
        }

        throw new NotImplementedException();
    }

    private IMADResult SolveHeatingCoolingDevProblem(RunPolicy policy)
    {
        if (ActiveDomain != DesignDomain.HeatingCoolingDevices)
        {
            throw new InvalidOperationException($"Invalid active domain ({ActiveDomain}). Should be \"{DesignDomain.HeatingCoolingDevices}\"");
        }

        ISolverConfiguration activeConfiguration = GetSolverConfiguration(policy);
        List<IRoutingResult> results = ActiveDomainService.GetSolverService().Solve(activeConfiguration);

        return ConvertToMAD(results);
    }

    private IMADResult ConvertToMAD(List<IRoutingResult> results)
    {
        try
        {
            // The active parameter is fetched inside the try, so a failure there is also wrapped
            // below.
            _appServices.Logger.LogMessage(MessageCode.ConvertResultToMADStarted);
            IMADParameter parameter = GetActiveParameter();
            return results.ToMADResult(parameter);
        }
        catch (Exception ex)
        {
            // A MADException is rethrown unchanged so it keeps its own error code. Every other
            // failure, including one from logging or from GetActiveParameter, is wrapped as
            // CannotConvertInternalResult with the original exception inside it.
            if (ex is MADException)
            {
                throw;
            }
            throw _appServices.ExceptionFactory.Create(AutoDesign.Common.Enums.ErrorLevel.Error, ErrorCode.CannotConvertInternalResult, ex);
        }
    }

    /// <summary>
    /// Subclasses build the solver configuration here for the policy-based solve paths.
    /// </summary>
    protected abstract ISolverConfiguration GetSolverConfiguration(RunPolicy policy);
    #endregion
}
