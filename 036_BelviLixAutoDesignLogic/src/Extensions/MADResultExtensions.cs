using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Extensions.Enums;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Logic.Extensions;

/// <summary>
///  Extensions for the MADResult object.
/// </summary>
internal static class MADResultExtensions
{
    /// <summary>
    ///  Sets the list of validation errors on a result object.
    /// </summary>
    /// <param name="result">The result object to be set on.</param>
    /// <param name="validationErrors">The validation errors list to be set.</param>
    /// <returns>Returns whether or not the validation error has been successfully set.</returns>
    public static bool TrySetValidationErrors(this IMADResult result, 
                                              IEnumerable<IValidationError> validationErrors)
    {
        // Any exception from the reflection-based setter is swallowed and reported as false,
        // including a missing property or a type mismatch.
        try
        {
            result.SetValidationErrors(validationErrors);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    ///  Sets the list of validation errors on a result object.
    /// </summary>
    /// <param name="result">The result object to be set on.</param>
    /// <param name="validationErrors">The validation errors list to be set.</param>
    /// <exception cref="InvalidOperationException">
    ///     Thrown if the <see cref="IMADResult"/>-derived object type does not implement the ValidationErrors
    ///     property.
    /// </exception>
    public static void SetValidationErrors(this IMADResult result,
                                           IEnumerable<IValidationError> validationErrors)
    {
        // Finds the setter by name through reflection because IMADResult does not expose a setter.
        // First() throws InvalidOperationException when no property matches, and SetValue throws
        // when the property is read-only or the value type does not fit.
        result.GetType()
              .GetProperties()
              .Where(pi => pi.Name == nameof(IMADResult.ValidationErrors))
              .First()
              .SetValue(result, validationErrors);
    }

    /// <summary>
    ///  Finalizes a given result object by filling in all missing metadata attributes from the object tree, as well
    ///  as potentially from the passed on parameter.
    /// </summary>
    /// <param name="result">The result object.</param>
    /// <param name="parameter">The respective (original) parameter object, if available.</param>
    public static void FillMissingMetaData(this MADResult result, MADParameter parameter)
    {
        // Without a parameter nothing is filled at all, not even the result code.
        if (result == null || parameter == null) return;

        if (result.MetaData == null) result.MetaData = new ResultMetaData();

        ResultMetaData meta = result.MetaData;
        // The parameter Id overrides any Id already on the result, so the request and the result
        // share one Id.
        if (!string.IsNullOrEmpty(parameter.Id))
        {
            result.Id = parameter.Id;
            meta.Id = parameter.Id;
        }

        // The code is deduced before Success so that Success always follows the current result
        // code.
        meta.Result = result.DeduceResultCode();
        meta.Success = meta.Result.IsSuccess();

        if (parameter.MetaData != null)
        {
            // StartTime is always copied from the parameter, replacing any start time already on
            // the result.
            result.MetaData.StartTime = parameter.MetaData.StartTime;
            if (result.MetaData.EndTime == null || result.MetaData.EndTime == default(DateTime))
                result.MetaData.EndTime = DateTime.UtcNow;
            // The parameter's EndTime is set after the result's EndTime is settled, so both end up
            // with the same end time.
            if (parameter.MetaData.EndTime == null || parameter.MetaData.EndTime == default(DateTime))
                parameter.MetaData.EndTime = result.MetaData.EndTime;
        }

        #region Fill in largely optional all possible missing data into the result if possible

        // The remaining fields are optional. Each early return leaves the fields that follow it
        // unfilled.
        if (parameter.Options == null) return;

        if (meta.DesignDomain == DesignDomain.NONE) meta.DesignDomain = parameter.Options.DesignDomain;

        if (parameter.Options.RouteOptions == null) return;

        // CountryCode is overwritten unconditionally, while the coordinate system below is only
        // filled when missing.
        result.MetaData.CountryCode = parameter.Options.CountryCode;
        if (meta.UsedCoordinateSystem2D == null)
            meta.UsedCoordinateSystem2D = parameter.Options.RouteOptions.CoordinateSystem2D;

        #endregion
    }

    /// <summary>
    /// Having any solution is checked first. With solutions, an error code starting with "W" counts
    /// as success with a warning and any other error code counts as failure. Without solutions, the
    /// result is never a success.
    /// </summary>
    private static ResultCode DeduceResultCode(this MADResult result)
    {
        if (result == null) return ResultCode.NONE;

        if (result.Solutions != null && result.Solutions.Any())
        {
            if (!string.IsNullOrEmpty(result.Error?.ErrorCode))
            {
                // The error code is known to be non-empty here, so the null-forgiving operators
                // are backed by the check above.
                if (result.Error!.ErrorCode!.StartsWith("W")) return ResultCode.SuccessWithWarn;
                return ResultCode.FailureWithError;
            }

            // With solutions and no error code, ERROR-severity validation findings only downgrade
            // the result to SuccessWithWarn. INFO and WARNING findings leave it at Success.
            if (result.ValidationErrors != null)
            {
                if (result.ValidationErrors.Any(ve => ve.Severity == ValidationErrorSeverity.ERROR))
                    return ResultCode.SuccessWithWarn;
            }

            return ResultCode.Success;
        }

        // Without solutions, an error code of any prefix means failure with error.
        if (!string.IsNullOrEmpty(result.Error?.ErrorCode)) return ResultCode.FailureWithError;

        if (result.ValidationErrors != null)
        {
            if (result.ValidationErrors.Any(ve => ve.Severity == ValidationErrorSeverity.ERROR))
                return ResultCode.FailureWithWarn;
        }

        return ResultCode.FailureWithoutError;
    }
}
