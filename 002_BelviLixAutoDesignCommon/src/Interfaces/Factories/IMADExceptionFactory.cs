/*
 * Abstraction over exception creation, so callers such as the internal extensions build exceptions
 * through whichever factory is injected.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Exceptions;

namespace BelviLix.AutoDesign.Common.Interfaces.Factories
{
    /// <summary>
    /// Creates MAD exceptions.
    /// </summary>
    public interface IMADExceptionFactory
    {
        MADException Create(ErrorLevel level, string errorCode, string friendlyMessage, string developerMessage, Exception innerException = null);
    }
}
