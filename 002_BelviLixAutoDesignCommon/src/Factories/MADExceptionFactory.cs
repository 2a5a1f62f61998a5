/*
 * Default exception factory: it only passes its arguments on to the MADException constructor, so
 * every new exception starts with all handling steps Ready.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Factories;

namespace BelviLix.AutoDesign.Common.Factories
{
    public class MADExceptionFactory : IMADExceptionFactory
    {
        public MADException Create(ErrorLevel level, string errorCode, string friendlyMessage, string developerMessage, Exception innerException = null)
        {
            return new MADException(level, errorCode, friendlyMessage, developerMessage, innerException);
        }
    }
}
