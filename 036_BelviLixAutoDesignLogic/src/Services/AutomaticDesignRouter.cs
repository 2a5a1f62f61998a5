/*
 * Runs one routing request and turns every failure into a failed result instead of an exception.
 * RunRoutingSerialized reads and writes the JSON around RunRouting. RunRouting works on a clone of
 * the parameter and gives each step its own error code. Every exit after the clone goes through
 * Finish, which fills the result's metadata and sends result feedback. The async forms run the
 * same code on the thread pool.
 */
using System;
using System.Threading.Tasks;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Feedback.Interfaces.Factories;
using BelviLix.AutoDesign.Feedback.Services;
using BelviLix.AutoDesign.Logic.Enums.Internal;
using BelviLix.AutoDesign.Logic.Extensions;
using BelviLix.AutoDesign.Logic.Extensions.Internal;
using BelviLix.AutoDesign.Logic.Interfaces.Services;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Preparations.Interfaces.Services;
using BelviLix.AutoDesign.Models.Utils;

namespace BelviLix.AutoDesign.Logic.Services;

/// <summary>
///  The routing logic: deserialize -> parameter feedback -> validate -> prepare -> route with the engine generation
///  the options ask for -> prepare and validate the result -> result feedback -> serialize. Never throws: every
///  failure comes back as a failed result with the error code of the step that failed.
/// </summary>
public class AutomaticDesignRouter : IAutomaticDesignRouter
{
    /// <summary>
    /// Supplies the logger, error handler and exception factory. Each step logs its message code
    /// here before it runs.
    /// </summary>
    private readonly IAppServices _services;
    private readonly MADResultFactory _resultFactory;
    private readonly IMADParameterPreparationService _parameterPreparation;
    private readonly IMADResultPreparationService _resultPreparation;
    private readonly IFeedbackFactory _feedbackFactory;
    private readonly IFeedbackService _feedbackService;
    /// <summary>
    /// May be null. A generation 1 request then ends as ROUTING_FAILED rather than throwing.
    /// </summary>
    private readonly SyveRia.Adapter.Interfaces.IAutoDesignService _engineGen1;
    private readonly Engine.Adapter.Interfaces.Services.IAutoDesignService _engineGen2;

    public AutomaticDesignRouter(IAppServices services,
                                 MADResultFactory resultFactory,
                                 IMADParameterPreparationService parameterPreparation,
                                 IMADResultPreparationService resultPreparation,
                                 IFeedbackFactory feedbackFactory,
                                 IFeedbackService feedbackService,
                                 SyveRia.Adapter.Interfaces.IAutoDesignService engineGen1,
                                 Engine.Adapter.Interfaces.Services.IAutoDesignService engineGen2)
    {
        _services = services;
        _resultFactory = resultFactory;
        _parameterPreparation = parameterPreparation;
        _resultPreparation = resultPreparation;
        _feedbackFactory = feedbackFactory;
        _feedbackService = feedbackService;
        _engineGen1 = engineGen1;
        _engineGen2 = engineGen2;
    }

    public string RunRoutingSerialized(string parameterJson)
    {
        try
        {
            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_ROUTING_REQUESTED_SERIALIZED);
            // Null or empty text never reaches the deserializer. Text that is only whitespace is
            // passed on.
            if (string.IsNullOrEmpty(parameterJson))
                return _resultFactory.CreateErrorResultJSON(ErrorCode.PARAMETER_MISSING);

            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_PARAMETER_DESERIALIZATION);
            MADParameter? parameter;
            try
            {
                parameter = SerializationUtils.DeserializeFromJSONUsingDataContracts<MADParameter>(parameterJson);
            }
            catch (Exception e)
            {
                return _resultFactory.CreateErrorResultJSON(ErrorCode.PARAMETER_DESERIALIZATION_FAILED, e);
            }
            // A read that succeeds but yields null gets the same code as one that throws, only
            // without an inner exception.
            if (parameter == null)
                return _resultFactory.CreateErrorResultJSON(ErrorCode.PARAMETER_DESERIALIZATION_FAILED);

            IMADResult result = RunRouting(parameter);

            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_RESULT_SERIALIZATION);
            try
            {
                return SerializationUtils.SerializeToJSONUsingDataContracts(result);
            }
            catch (Exception e)
            {
                return _resultFactory.CreateErrorResultJSON(ErrorCode.RESULT_SERIALIZATION_FAILED, e);
            }
        }
        catch (TypeLoadException tle)
        {
            // A TypeLoadException is matched before the general catch. Both end in the exception's
            // own serialized result.
            return tle.ToJsonSerializedMADResult();
        }
        catch (Exception e)
        {
            return e.ToJsonSerializedMADResult();
        }
    }

    public Task<string> RunRoutingSerializedAsync(string parameterJson)
    {
        // RunRoutingSerialized returns failures as JSON, so this task completes with text for
        // them.
        return Task.Run(() => RunRoutingSerialized(parameterJson));
    }

    /// <summary>
    /// A null parameter returns PARAMETER_MISSING without Finish, so no result feedback is sent for
    /// it.
    /// </summary>
    public IMADResult RunRouting(IMADParameter parameter)
    {
        MADParameter? madParameter = null;
        IMADResult result;
        try
        {
            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_ROUTING_REQUESTED);
            if (parameter == null)
                return _resultFactory.CreateErrorResult(ErrorCode.PARAMETER_MISSING);

            // The request is routed on a copy, so preparation never changes the caller's parameter.
            madParameter = parameter.MADClone();
            // The metadata is filled before the parameter feedback, so that feedback already
            // carries it.
            madParameter.FillMissingMetaData();

            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_PARAMETER_FEEDBACK);
            // Feedback is sent before validation, so invalid requests are reported too.
            SendFeedback(() => _feedbackFactory.CreateParameterFeedback(madParameter), ErrorCode.PARAMETER_FEEDBACK_FAILED);

            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_PARAMETER_VALIDATION);
            // Only these two members are checked. A missing one ends the request before any
            // preparation.
            if (madParameter.Options == null || madParameter.Space == null)
                return Finish(_resultFactory.CreateErrorResult(ErrorCode.PARAMETER_INVALID), madParameter);

            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_PARAMETER_PREPARATION);
            try
            {
                // The filter lets an IMADException pass to the outer catch, which keeps that
                // exception's own code. Any other exception becomes PARAMETER_PREPARATION_FAILED.
                _parameterPreparation.Prepare(madParameter);
            }
            catch (Exception e) when (e is not IMADException)
            {
                return Finish(_resultFactory.CreateErrorResult(ErrorCode.PARAMETER_PREPARATION_FAILED, e), madParameter);
            }

            // Only generation 1 selects the first engine. Any other value, such as 2 or 0, selects
            // the second.
            int generation = madParameter.Options.GetEngineGeneration();
            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_ENGINE_GENERATION, generation.ToString());
            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_ACTUAL_ROUTING);
            result = generation == 1 ? _engineGen1?.Solve(madParameter) : _engineGen2?.Solve(madParameter);
            if (result == null)
                return Finish(_resultFactory.CreateErrorResult(ErrorCode.ROUTING_FAILED), madParameter);

            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_RESULT_PREPARATION);
            try
            {
                // Prepare returns nothing, so it works on the engine's result object itself.
                _resultPreparation.Prepare(result, madParameter);
            }
            catch (Exception e) when (e is not IMADException)
            {
                return Finish(_resultFactory.CreateErrorResult(ErrorCode.RESULT_PREPARATION_FAILED, e), madParameter);
            }
        }
        catch (Exception e)
        {
            // Exceptions that the step catches let through, or that are thrown outside them, end
            // here. An IMADException keeps its own code and level.
            if (e is IMADException madEx)
            {
                _services.ErrorHandler.HandleException(madEx);
                return Finish(_resultFactory.CreateErrorResult(madEx), madParameter);
            }
            // Any other exception is wrapped at FATAL level with FATAL_ERROR_IN_API_LOGIC before
            // it is handled and returned.
            var mae = _services.ExceptionFactory.Create(ErrorLevel.FATAL, ErrorCode.FATAL_ERROR_IN_API_LOGIC, e);
            _services.ErrorHandler.HandleException(mae);
            return Finish(_resultFactory.CreateErrorResult(mae), madParameter);
        }

        // Reached only after result preparation succeeds.
        return Finish(result, madParameter);
    }

    public Task<IMADResult> RunRoutingAsync(IMADParameter parameter)
    {
        return Task.Run(() => RunRouting(parameter));
    }

    /// <summary>
    ///  Validates the result against the request (metadata, result code) and sends its feedback.
    /// </summary>
    private IMADResult Finish(IMADResult result, MADParameter? parameter)
    {
        // An error while filling metadata or sending feedback is logged as a warning, and the
        // result is still returned.
        try
        {
            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_RESULT_VALIDATION);
            (result as MADResult)?.FillMissingMetaData(parameter);

            _services.Logger.LogMessage(MessageCode.MAIN_LOGIC_RESULT_FEEDBACK);
            // The parameter is null here when the clone itself threw before madParameter was set.
            SendFeedback(() => _feedbackFactory.CreateResultFeedback(parameter, result), ErrorCode.RESULT_FEEDBACK_FAILED);
        }
        catch (Exception e)
        {
            _services.Logger.LogException(ErrorLevel.WARNING, ErrorCode.RESULT_VALIDATION_FAILED, e);
        }
        return result;
    }

    /// <summary>
    ///  Feedback never stops a routing: a failure is logged as a warning.
    /// </summary>
    private void SendFeedback(Func<Feedback.Models.Feedback> create, ErrorCode failureCode)
    {
        try
        {
            // create runs inside the try, so a failure while building the feedback is caught just
            // like one while sending it.
            _feedbackService.Send(create());
        }
        catch (Exception e)
        {
            _services.Logger.LogException(ErrorLevel.WARNING, failureCode, e);
        }
    }
}
