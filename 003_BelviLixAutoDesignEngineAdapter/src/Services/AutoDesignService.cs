/*
 * Handles a solve request: builds a domain extensions integration service from the parameter's
 * options, gets the domain service provider and the adapter for the design domain, initializes the
 * adapter and runs it. The last options are kept per environment id. A run clears earlier state
 * only when the options differ from those stored, as judged by a comparer for the design domain.
 * Failures are returned as a failed result carrying the error instead of being thrown.
 */
using System;
using System.Collections.Generic;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Extensions;
using BelviLix.AutoDesign.Engine.Adapter.Extensions.Internal;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Services;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Engine.Adapter.Services
{
    public class AutoDesignService : IAutoDesignService
    {
        private readonly IAppServices _appService;
        private readonly IOptionsComparerFactory _optionsComparerFactory;
        /// <summary>
        /// The map is written only when options change and is never pruned, so it holds one entry
        /// per environment id seen.
        /// </summary>
        private readonly Dictionary<string, IOptions> _parameterOptions = new Dictionary<string, IOptions>(); // EnvironmentId -> last optoins used
        private readonly IDomainExtensionsIntegrationServiceFactory _deisFactory;

        public AutoDesignService(IAppServices services, IOptionsComparerFactory optionsComparerFactory, IDomainExtensionsIntegrationServiceFactory deisFactory)
        {
            this._appService = services;
            this._optionsComparerFactory = optionsComparerFactory;
            _deisFactory = deisFactory;
        }

        public IMADResult Solve(IMADParameter parameter)
        {
            try
            {
                _appService.Logger.LogMessage(MessageCode.ROUTING_REQUESTED);
                // This is thrown inside the try, so a null parameter also comes back as a failed
                // result, after ROUTING_REQUESTED has been logged.
                if (parameter == null)
                    throw new System.ArgumentException("Parameter not provided", nameof(parameter));

                _appService.Logger.LogMessage(MessageCode.ROUTING_ENGINE_MAJOR_VERSION, parameter.Options.GetEngineMajorVersion().ToString());

                var deis = _deisFactory.Create(parameter.Options);
                var domainServiceProvider = deis.GetDomainServiceProvider(parameter.Options);
                var adapter = deis.GetAdapterService(parameter.Options.DesignDomain);
                // The adapter must be initialized with the active domain before SolveInternal
                // prepares it for the parameter.
                adapter.InitializeActiveDomain(parameter.Options.DesignDomain, domainServiceProvider);

                var result = SolveInternal(adapter, parameter);
                return result;
            }
            catch (Exception ex)
            {
                // A MADException keeps its own error; anything else is wrapped as ROUTING_FAILED
                // with the original as the inner exception.
                MADException maEx = ex as MADException ?? _appService.ExceptionFactory.Create(ErrorLevel.Error, ErrorCode.ROUTING_FAILED,
                    $@"The {nameof(AutoDesignService)}.{nameof(AutoDesignService.Solve)}(parameter) failed unexpcetedly.",
                    ex);
                return GetFailedResult(maEx);
            }
        }

        private IMADResult SolveInternal(IAdapterService adapter, IMADParameter parameter)
        {
            // If preparation throws, the options check below is skipped and nothing is stored.
            adapter.PrepareForParameter(parameter);

            _appService.Logger.LogMessage(MessageCode.ROUTING_START);
            bool optionsChanged = OptionsChanged(parameter);
            if (optionsChanged)
            {
                var envId = parameter.GetEnvironmentId();
                // Options are stored before Run, so if Run throws, a repeat call with the same
                // options sees no change and uses the default policy.
                this._parameterOptions[envId] = parameter.Options;
            }

            // The first call for environment "E1" finds no entry and runs with ClearAndRun; a
            // second call with equal options runs with Default.
            var result = adapter.Run(optionsChanged ? RunPolicy.ClearAndRun : RunPolicy.Default);

            _appService.Logger.LogMessage(MessageCode.ROUTING_END);
            return result;
        }

        private bool OptionsChanged(IMADParameter parameter)
        {
            var envId = parameter.GetEnvironmentId();
            if (!this._parameterOptions.TryGetValue(envId, out var lastOption))
                return true;

            // A new comparer is made on each call, from the new options' design domain.
            return !_optionsComparerFactory.Create(parameter.Options.DesignDomain).Equals(lastOption, parameter.Options);
        }

        private IMADResult GetFailedResult(MADException maEx = null)
        {
            return new MADResult(true) { Error = maEx?.ToError() };
        }
    }
}
