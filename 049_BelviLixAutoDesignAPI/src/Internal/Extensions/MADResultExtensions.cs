using BelviLix.AutoDesign.Models.Interfaces.Data.Result;
using BelviLix.AutoDesign.Models.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Models;

namespace BelviLix.AutoDesign.API.Internal.Extensions
{
    /// <summary>
    /// Sets validation errors by reflection, since the result interface offers no setter.
    /// </summary>
    internal static class MADResultExtensions
    {
        /// <summary>
        /// Sets the <see cref="IMADResult.ValidationErrors"/> of the <paramref name="result"/>, or does nothing if this operation cannot be performed.
        /// </summary>
        /// <param name="result">The result whose field will be set.</param>
        /// <param name="validationErrors">The <see cref="IEnumerable{IValidationError}"/> to set as the result.</param>
        /// <returns>True if the value was succesfully set; false otherwise.</returns>
        public static bool TrySetValidationErrors(this IMADResult result, IEnumerable<IValidationError> validationErrors)
        {
            try
            {
                // Any failure, including a missing property or a type mismatch on assignment,
                // turns into false.
                result.SetValidationErrors(validationErrors);
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Sets the <see cref="IMADResult.ValidationErrors"/> of the <paramref name="result"/>.
        /// </summary>
        /// <param name="result">The result whose field will be set.</param>
        /// <param name="validationErrors">The <see cref="IEnumerable{IValidationError}"/> to set as the result.</param>
        /// <exception cref="NullReferenceException">If the <see cref="IMADResult.ValidationErrors"/> field could not be set.</exception>
        public static void SetValidationErrors(this IMADResult result, IEnumerable<IValidationError> validationErrors)
        {
            // First throws InvalidOperationException when no property has that name, not
            // NullReferenceException.
            var prop = result.GetType().GetProperties().Where(pi => pi.Name == nameof(result.ValidationErrors)).First();

            prop.SetValue(result, validationErrors);
        }
    }
}
