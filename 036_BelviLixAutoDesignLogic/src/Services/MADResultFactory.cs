using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Logic.Enums.Internal;
using BelviLix.AutoDesign.Logic.Extensions.Internal;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Utils;

namespace BelviLix.AutoDesign.Logic.Services;

/// <summary>
///  Turns exceptions and error codes of the logic module into failed results or their JSON form.
/// </summary>
public class MADResultFactory
{
    public MADResultFactory(IAppServices services)
    {
        Services = services;
    }

    private IAppServices Services { get; }

    /// <summary>
    ///  A failed result carrying the exception's code and messages.
    /// </summary>
    public IMADResult CreateErrorResult(IMADException madEx)
    {
        return new MADResult(true)
        {
            Error = new Error()
            {
                ErrorCode = madEx.ErrorCode,
                FriendlyMessage = madEx.FriendlyMessage,
                DeveloperMessage = madEx.DeveloperMessage
            }
        };
    }

    /// <summary>
    ///  A failed result for an error code of this module; the inner exception's message is added to
    ///  the developer message.
    /// </summary>
    internal IMADResult CreateErrorResult(ErrorCode errorCode, Exception? innerException = null)
    {
        var madEx = Services.ExceptionFactory.Create(ErrorLevel.ERROR, errorCode, innerException?.Message, innerException);
        return CreateErrorResult(madEx);
    }

    internal string CreateErrorResultJSON(ErrorCode errorCode, Exception? innerException = null)
    {
        return SerializationUtils.SerializeToJSONUsingDataContracts(CreateErrorResult(errorCode, innerException));
    }
}
