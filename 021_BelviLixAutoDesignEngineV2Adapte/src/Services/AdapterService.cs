/*
 * Base adapter that turns a run request for the active design domain into a solver call and
 * converts the routing results into a MAD result. InitializeActiveDomain must run first to set the
 * domain and its service provider. PrepareForParameter then records the ML flag and hands the
 * parameter to the domain extension. Run dispatches on ActiveDomain to a per-domain method, which
 * asks the subclass for a solver configuration and solves through the provider's solver service.
 * ConvertToMAD reads the active parameter back from the same extension to build the result, so all
 * steps share ActiveDomain, ActiveDomainService and the ML flag.
 */
using System;
using System.Collections.Generic;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Extensions;
using BelviLix.AutoDesign.Engine.Adapter.Extensions.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Services;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using BelviLix.AutoDesign.Engine.V2.Adapter.Extensions;
using BelviLix.AutoDesign.Engine.V2.Adapter.Models;
using BelviLix.AutoDesign.Engine.V2.Adapter.Services.ML;
using BelviLix.AutoDesign.Engine.V2.Services.Internal;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Services
{
    public abstract class AdapterService : IAdapterService
    {
        #region Fields

        /// <summary>
        /// Supplies the logger for progress messages and the exception factory used for every coded
        /// error raised here.
        /// </summary>
        private IAppServices _appServices;
        /// <summary>
        /// Recomputed on each PrepareForParameter call and false until the first one; subclasses
        /// read it through MLEnabled.
        /// </summary>
        private bool _mlEnabled;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Set together with ActiveDomainService by InitializeActiveDomain; until then it holds the
        /// enum's default value and the provider is null.
        /// </summary>
        protected DesignDomain ActiveDomain { get; private set; }
        protected DomainServiceProvider ActiveDomainService { get; private set; }
        protected bool MLEnabled => _mlEnabled;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appServices"></param>
        protected AdapterService(IAppServices appServices)
        {
            _appServices = appServices;
        }

        #endregion Constructors

        #region Abstract methods

        /// <summary>
        /// Return IMPCSolverConfiguration or one of the derived types.
        /// </summary>
        /// <param name="policy"></param>
        /// <returns></returns>
        protected abstract ISolverConfiguration GetSolverConfiguration(RunPolicy policy);

        #endregion Abstract methods

        /// <summary>
        /// Stores both values as given without checks; a null provider is only rejected later, when
        /// PrepareForParameter runs.
        /// </summary>
        public void InitializeActiveDomain(DesignDomain designDomain, DomainServiceProvider dsp)
        {
            ActiveDomain = designDomain;
            ActiveDomainService = dsp;
        }

        /// <summary>
        /// Prepares engine for parameter run.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool PrepareForParameter(IMADModel parameter)
        {
            if (ActiveDomainService == null)
            {
                throw _appServices.ExceptionFactory.Create(ErrorLevel.ERROR, ErrorCode.ActiveDomainServiceIsNull);
            }

            _appServices.Logger.LogMessage(MessageCode.PrepareForParameter);

            // True only when the model implements IMADParameter and reports ML enabled; any other
            // model type, including null, turns ML off for the following runs.
            _mlEnabled = parameter is IMADParameter p && p.IsMLEnabled();

            // The extension keeps this parameter, and GetActiveParameter later reads it back from
            // there, which is how ConvertToMAD receives it.
            ActiveDomainService.GetDomainExtension().InitializeParameter(parameter);

            // Returns true whenever it returns; failures surface as exceptions instead.
            return true;
        }

        /// <summary>
        /// Run the solver with the current engine state.
        /// </summary>
        /// <returns></returns>
        public IMADResult Run(RunPolicy policy)
        {
            // Each branch method checks the domain again before solving, so they stay consistent
            // if called from elsewhere.
            switch (ActiveDomain)
            {
                case DesignDomain.RadiatorHeating:
                    return SolveRadiatorConnectionsProblem(policy);


                case DesignDomain.UnderFloorHeating:
                    return SolveUnderFloorHeatingProblem(policy);


                case DesignDomain.HeatingCoolingDevices:
                    return SolveHeatingCoolingDevProblem(policy);


                default:
                    throw new ArgumentOutOfRangeException($"Unknown design domain '{ActiveDomain:G}'.");
            }
        }

        /// <summary>
        /// Run the solver with the current engine state.
        /// </summary>
        /// <returns></returns>
        public IMADResult Run(IEngineSolverConfiguration conf)
        {
            // Uses the caller's configuration directly instead of building one with
            // GetSolverConfiguration, so the policy-driven settings of the subclass do not apply
            // here.
            switch (ActiveDomain)
            {
                case DesignDomain.RadiatorHeating:
                    throw new NotImplementedException();


                case DesignDomain.UnderFloorHeating:
                case DesignDomain.HeatingCoolingDevices:
                    var res = ActiveDomainService.GetSolverService().Solve(conf as ISolverConfiguration);
                    return ConvertToMAD(res);


                default:
                    throw new ArgumentOutOfRangeException($"Unknown design domain '{ActiveDomain:G}'.");
            }
        }

        /// <summary>
        /// Gets the active domain.
        /// </summary>
        /// <returns></returns>
        public DesignDomain GetActiveDomain()
        {
            return ActiveDomain;
        }

        /// <summary>
        /// Gets the active parameters.
        /// </summary>
        /// <returns></returns>
        public IMADParameter GetActiveParameter()
        {
            // Callers must handle null, both before a provider is initialized and when the
            // extension's active parameter does not implement IMADParameter.
            if (ActiveDomainService == null)
            {
                return null;
            }

            return ActiveDomainService?.GetDomainExtension()?.GetActiveParameter() as IMADParameter;
        }

        #region Domain functions

        private IMADResult SolveUnderFloorHeatingProblem(RunPolicy policy)
        {
            if (this.ActiveDomain != DesignDomain.UnderFloorHeating)
            {
                throw new InvalidOperationException($"Invalid active domain ({this.ActiveDomain}). Should be \"{DesignDomain.UnderFloorHeating}\"");
            }

            // The configuration comes from the subclass for the given policy, and the active
            // provider's solver service performs the solve.
            var solverConfiguration = GetSolverConfiguration(policy);

            var results = ActiveDomainService.GetSolverService().Solve(solverConfiguration);

            return ConvertToMAD(results);
        }

        private IMADResult SolveRadiatorConnectionsProblem(RunPolicy policy)
        {
            if (this.ActiveDomain != DesignDomain.RadiatorHeating)
            {
                throw new InvalidOperationException($"Invalid active domain ({this.ActiveDomain}). Should be \"{DesignDomain.RadiatorHeating}\"");
            }

            throw new NotImplementedException();
        }

        private IMADResult SolveHeatingCoolingDevProblem(RunPolicy policy)
        {
            if (this.ActiveDomain != DesignDomain.HeatingCoolingDevices)
            {
                throw new InvalidOperationException($"Invalid active domain ({this.ActiveDomain}). Should be \"{DesignDomain.HeatingCoolingDevices}\"");
            }

            var solverConfiguration = GetSolverConfiguration(policy);

            var results = ActiveDomainService.GetSolverService().Solve(solverConfiguration);

            return ConvertToMAD(results);
        }
        #endregion Domain functions

        /// <summary>
        /// Logging, the parameter lookup and the conversion all sit inside the try. A MADException
        /// is rethrown unchanged with its stack, and any other exception is wrapped as
        /// MADResultConvertError with the original kept as the inner exception.
        /// </summary>
        private IMADResult ConvertToMAD(List<Engine.Interfaces.Models.Result.IRoutingResult> results)
        {
            try
            {
                _appServices.Logger.LogMessage(MessageCode.MADResultConvert);
                var parameter = GetActiveParameter();
                return results.ToMADResult(parameter);
            }
            catch (Exception e)
            {
                if (e is AutoDesign.Common.Exceptions.MADException)
                {
                    throw;
                }

                throw _appServices.ExceptionFactory.Create(ErrorLevel.ERROR, ErrorCode.MADResultConvertError, e);
            }
        }
    }
}
