/*
 * Base class for routers that turn a JSON or object parameter into a result through the derived
 * class's CallRouting. The string entry point checks and deserializes the parameter with
 * data-contract JSON, runs RunRouting, serializes the result and maps failures to error JSON. The
 * object entry point skips both serialization steps. Exceptions are caught in layers: RouteSafe
 * around CallRouting, RunRouting around RouteSafe, and the outer Route methods. Each layer reports
 * MAD exceptions to the module error handler and wraps other exceptions as a FATAL
 * FATAL_ERROR_IN_API_LOGIC error.
 */
using System;
using System.Threading.Tasks;
using Google.Protobuf;
using BelviLix.AutoDesign.API.Internal.Enum;
using BelviLix.AutoDesign.API.Internal.Extensions;
using BelviLix.AutoDesign.API.Internal.Factories;
using BelviLix.AutoDesign.API.Internal.Interfaces.Services;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.GRPC.Common.Models;
using BelviLix.AutoDesign.GRPC.Interfaces;
using BelviLix.AutoDesign.GRPC.Models;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Utils;

namespace BelviLix.AutoDesign.API.Internal.Services
{
    internal abstract class RouterBase : IRouter
    {
        /// <summary>
        /// Resolved per router instance; supplies the error handler, exception factory, resources
        /// and logger used by every error path below.
        /// </summary>
        protected IAppServices ModuleServices { get; } = DIContainer.Instance.Resolve<IAppServices>();

        /// <summary>
        /// Private, so derived routers reach it only through the GetErrorResult overloads.
        /// </summary>
        private MADResultFactory ResultFactory { get; } = DIContainer.Instance.ResolveInternal<MADResultFactory>();

        /// <summary>
        /// Exceptions from implementations are caught in RouteSafe, so a derived router may throw
        /// instead of building an error result.
        /// </summary>
        protected abstract Task<IMADResult> CallRouting(IMADParameter parameter);

        internal IMADResult GetErrorResult(ErrorCode ec)
        {
            return ResultFactory.CreateErrorResult(ec);
        }

        /// <summary>
        /// Builds the error result from a reply returned by the service.
        /// </summary>
        internal IMADResult GetErrorResult(MethodInvokeReplyData mird)
        {
            return ResultFactory.CreateErrorResult(mird);
        }

        /// <summary>
        /// Outermost net for the JSON pipeline: anything escaping RunRoutingSerializedInternal is
        /// turned into serialized result JSON by the ToJsonSerializedMADResult extension instead of
        /// propagating.
        /// </summary>
        public virtual async Task<string> Route(string parameterJson)
        {
            try
            {
                return await RunRoutingSerializedInternal(parameterJson);
            }
            catch (TypeLoadException tle)
            {
                return tle.ToJsonSerializedMADResult();
            }
            catch (Exception e)
            {
                return e.ToJsonSerializedMADResult();
            }
        }
        /// <summary>
        /// Returns error JSON early at each step: a null or empty string gives PARAMETER_MISSING, a
        /// failed or null deserialization gives PARAMETER_DESERIALIZATION_FAILED, and a failed or
        /// empty serialization gives RESULT_SERIALIZATION_FAILED.
        /// </summary>
        private async Task<string> RunRoutingSerializedInternal(string parameterJson)
        {
            try
            {
                // Handle missing parameter value:
                if (string.IsNullOrEmpty(parameterJson)) return ResultFactory.CreateErrorResultJSON(ErrorCode.PARAMETER_MISSING);

                // Deserialize json, if fails return error json:
                if (!TryDeserializeMADParameter(parameterJson, out IMADParameter parameter) || parameter is null) return ResultFactory.CreateErrorResultJSON(ErrorCode.PARAMETER_DESERIALIZATION_FAILED);

                IMADResult result = await RunRouting(parameter);

                if (result is null) ResultFactory.CreateErrorResultJSON(ErrorCode.OPERATION_FAILED);

                // Serialize result if fails return error json:
                if (!TrySerializeMADResult(result, out string resultJson)) return ResultFactory.CreateErrorResultJSON(ErrorCode.RESULT_SERIALIZATION_FAILED);

                return resultJson;
            }
            catch (MADException me)
            {
                // MADException is reported and returned as is. Other exceptions that implement
                // IMADException get the same treatment in the next block.
                ModuleServices.ErrorHandler.HandleException(me);
                return ResultFactory.CreateErrorResultJSON(me);
            }
            catch (Exception e)
            {
                if (e is IMADException ie)
                {
                    ModuleServices.ErrorHandler.HandleException(ie);
                    return ResultFactory.CreateErrorResultJSON(ie);
                }

                // Any other exception is wrapped as FATAL with code FATAL_ERROR_IN_API_LOGIC,
                // keeping the original as the inner exception, then reported and returned as error
                // JSON.
                var ec = ErrorCode.FATAL_ERROR_IN_API_LOGIC;

                var mae = ModuleServices.ExceptionFactory.Create(
                    ErrorLevel.FATAL,
                    ec,
                    ModuleServices.Resources.GetTextResource(ec),
                    ModuleServices.Resources.GetDeveloperMessage(ec), e);

                ModuleServices.ErrorHandler.HandleException(mae);

                return ResultFactory.CreateErrorResultJSON(mae);
            }
        }

        /// <summary>
        /// Returns error results rather than throwing: a null parameter gives PARAMETER_MISSING,
        /// and a null routing result gives OPERATION_FAILED. MAD exceptions are reported and
        /// converted, and other exceptions go through HandleException. If that handling itself
        /// throws, the outer catch returns null.
        /// </summary>
        public async Task<IMADResult> RunRouting(IMADParameter parameter)
        {
            try
            {
                try
                {
                    // Handle missing parameter value:
                    if (parameter is null) return ResultFactory.CreateErrorResult(ErrorCode.PARAMETER_MISSING);

                    var result = await RouteSafe(parameter);

                    if (result is null) return ResultFactory.CreateErrorResult(ErrorCode.OPERATION_FAILED);

                    return result;
                }
                catch (MADException mae)
                {
                    ModuleServices.ErrorHandler.HandleException(mae);
                    return ResultFactory.CreateErrorResult(mae);
                }
                catch (Exception ex)
                {
                    return HandleException(ex);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Swallows every deserialization exception, including the ArgumentNullException for empty
        /// input, and reports it only as false with parameter set to null.
        /// </summary>
        protected bool TryDeserializeMADParameter(string json, out IMADParameter parameter)
        {
            try
            {
                parameter = DeserializeMADParameter(json);
                return parameter != null;
            }
            catch (Exception)
            {
                parameter = null;
                return false;
            }
        }
        protected IMADParameter DeserializeMADParameter(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                // Always deserializes into the concrete MADParameter type through data contracts.
                return SerializationUtils.DeserializeFromJSONUsingDataContracts<MADParameter>(json);
            }

            throw new ArgumentNullException(nameof(json));
        }

        /// <summary>
        /// Catches exceptions from CallRouting, including faults of the awaited task, and converts
        /// them through HandleException, so RunRouting's own catches mostly see exceptions raised
        /// outside this call.
        /// </summary>
        protected async Task<IMADResult> RouteSafe(IMADParameter parameter)
        {
            try
            {
                return await CallRouting(parameter);
            }
            catch (Exception e)
            {
                return HandleException(e);
            }
        }

       /// <summary>
       /// Object overload of Route: the same as RunRouting, with no JSON steps.
       /// </summary>
       public Task<IMADResult> Route(IMADParameter parameter)
        {
            return RunRouting(parameter);
        }
        /// <summary>
        /// Returns false both for an exception and for a null or empty JSON string; only the
        /// exception case is logged, as FATAL RESULT_SERIALIZATION_FAILED.
        /// </summary>
        protected bool TrySerializeMADResult(IMADResult result, out string json)
        {
            try
            {
                json = SerializeMADResult(result);
                return !string.IsNullOrEmpty(json);
            }
            catch (Exception e)
            {
                ModuleServices.Logger.LogException(ErrorLevel.FATAL, ErrorCode.RESULT_SERIALIZATION_FAILED, "Serialization of result failed.", e);
                json = null;
                return false;
            }
        }

        protected string SerializeMADResult(IMADResult result)
        {
            if (result is null) throw new ArgumentNullException(nameof(result));

            return SerializationUtils.SerializeToJSONUsingDataContracts(result);
        }

        /// <summary>
        /// MAD exceptions are reported and turned into results unchanged. Any other exception is
        /// wrapped in a FATAL FATAL_ERROR_IN_API_LOGIC exception with the original as inner
        /// exception, reported, and then returned as an error result.
        /// </summary>
        private IMADResult HandleException(Exception ex)
        {
            if (ex is IMADException mex)
            {
                ModuleServices.ErrorHandler.HandleException(mex);
                return ResultFactory.CreateErrorResult(mex);
            }

            var ec = ErrorCode.FATAL_ERROR_IN_API_LOGIC;

            var fe = ModuleServices.ExceptionFactory.Create(
                ErrorLevel.FATAL,
                ec,
                ModuleServices.Resources.GetTextResource(ec),
                ModuleServices.Resources.GetDeveloperMessage(ec),
                ex);

            ModuleServices.ErrorHandler.HandleException(fe);

            return ResultFactory.CreateErrorResult(fe);
        }
    }
}
