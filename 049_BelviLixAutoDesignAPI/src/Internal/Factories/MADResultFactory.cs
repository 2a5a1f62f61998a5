/*
 * Builds error results, each a MADResult constructed with true, from an MAD exception, an API
 * error code, a list of validation errors or an RPC reply, and serializes them to JSON using data
 * contracts. The error-code path looks up messages and formats the code through the IAppServices
 * passed to the constructor. The other paths copy the three strings they are given.
 */
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.API.Internal.Extensions;
using BelviLix.AutoDesign.GRPC.Common.Models;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;
using BelviLix.AutoDesign.Models.Utils;
using System.Collections.Generic;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Interfaces;
using Error = BelviLix.AutoDesign.Models.Data.Result.Error;
using ErrorCode = BelviLix.AutoDesign.API.Internal.Enum.ErrorCode;

namespace BelviLix.AutoDesign.API.Internal.Factories
{
    internal sealed class MADResultFactory
    {
        private IAppServices Services { get; }

        public MADResultFactory(IAppServices services)
        {
            Services = services;
        }

        public string CreateErrorResultJSON(MADException madEx)
        {
            // The cast selects the IMADException overload; without it, the call would pick this
            // same overload again and recurse until the stack overflowed.
            return CreateErrorResultJSON((IMADException) madEx);
        }

        public string CreateErrorResultJSON(IMADException madEx)
        {
            return SerializationUtils.SerializeToJSONUsingDataContracts(CreateErrorResult(madEx));
        }

        internal string CreateErrorResultJSON(ErrorCode errorCode)
        {
            return SerializationUtils.SerializeToJSONUsingDataContracts(CreateErrorResult(errorCode));
        }

        public string CreateErrorResultJSON(List<ValidationError> validationErrors)
        {
            return SerializationUtils.SerializeToJSONUsingDataContracts(CreateErrorResult(validationErrors));
        }

        public IMADResult CreateErrorResult(MADException madEx)
        {
            return CreateErrorResult((IMADException)madEx);
        }

        public IMADResult CreateErrorResult(IMADException madEx)
        {
            return new MADResult(true)
            {
                Error = new Error()
                {
                    DeveloperMessage = madEx.DeveloperMessage,
                    ErrorCode = madEx.ErrorCode,
                    FriendlyMessage = madEx.FriendlyMessage
                }
            };
        }

        /// <summary>
        /// The friendly message is the localized text for the code. The developer message is the
        /// unlocalized text plus any registered developer message.
        /// </summary>
        internal IMADResult CreateErrorResult(ErrorCode errorCode)
        {
            return new MADResult(true)
            {
                Error = new Error()
                {
                    DeveloperMessage = GetDeveloperMessage(errorCode),
                    ErrorCode = GetErrorCode(ErrorLevel.ERROR, errorCode),
                    FriendlyMessage = GetFriendlyMessage(errorCode)
                }
            };
        }

        public IMADResult CreateErrorResult(List<ValidationError> validationErrors)
        {
            // If the validation errors cannot be set, the failure is swallowed and the
            // PARAMETER_INVALID result is returned without them.
            IMADResult current = CreateErrorResult(ErrorCode.PARAMETER_INVALID);
            current.TrySetValidationErrors(validationErrors);
            return current;
        }

        public IMADResult CreateErrorResult(MethodInvokeReplyData mird)
        {
            return new MADResult(true)
            {
                Error = new Error()
                {
                    DeveloperMessage = mird.DeveloperMessage,
                    ErrorCode = mird.ErrorCode,
                    FriendlyMessage = mird.FriendlyMessage
                }
            };
        }

        private string GetErrorCode(ErrorLevel level, ErrorCode errorCode)
        {
            // The level argument is not used: GetErrorLevel returns ERROR for every code, so codes
            // built on this path always carry the ERROR level.
            var adjustedLevel = GetErrorLevel(errorCode);
            return Services.ErrorCodeFactory.Create(adjustedLevel, errorCode);
        }

        private string GetFriendlyMessage(ErrorCode errorCode)
        {
            return Services.Resources.GetTextResource(errorCode);
        }

        private string GetDeveloperMessage(ErrorCode errorCode)
        {
            return Services.Resources.GetTextResource(errorCode, false) + GetDeveloperMessagePostfix(errorCode);
        }

        private string GetDeveloperMessagePostfix(ErrorCode errorCode)
        {
            var postfix = GetAdditionalDeveloperMessage(errorCode);
            // With the text Invalid value. and the developer message Check the id., the result is
            // Invalid value. Check the id.; a null or empty developer message adds nothing, not
            // even the space.
            return !string.IsNullOrEmpty(postfix) ? " " + postfix : string.Empty;
        }

        internal string GetAdditionalDeveloperMessage(ErrorCode errorCode)
        {
            // Tries API-<code>-DEV, then <code>-DEV. The value is appended as is, without the
            // IsDefaultTextResource check that the exception-factory extension applies.
            return Services.Resources.GetDeveloperMessage(errorCode);
        }

        private ErrorLevel GetErrorLevel(ErrorCode errorCode)
        {
            return ErrorLevel.ERROR;
        }
    }
}
