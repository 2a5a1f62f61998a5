/*
 * Turns a routing request, and optionally its result, into a feedback record stamped with the
 * current UTC time. Every read goes through null-conditional operators, so a null parameter,
 * options, space or result gives null fields and zero counts instead of an exception.
 */
using System;
using System.Linq;
using BelviLix.AutoDesign.Feedback.Interfaces.Factories;
using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.Feedback.Factories
{
    /// <inheritdoc/>
    public class FeedbackFactory : IFeedbackFactory
    {
        public Models.Feedback CreateParameterFeedback(IMADParameter parameter)
        {
            // For example, a request with 3 rooms and a null obstacle list gets the Summary
            // "rooms: 3, obstacles: 0".
            return new Models.Feedback
            {
                RequestId = parameter?.Id,
                Kind = "Parameter",
                DesignDomain = parameter?.Options?.DesignDomain.ToString(),
                Summary = $"rooms: {parameter?.Space?.Rooms?.Count() ?? 0}, obstacles: {parameter?.Space?.Obstacles?.Count() ?? 0}",
                CreatedUtc = DateTime.UtcNow
            };
        }

        public Models.Feedback CreateResultFeedback(IMADParameter parameter, IMADResult result)
        {
            // The error part reads "-" when the result or its error is null.
            return new Models.Feedback
            {
                RequestId = parameter?.Id,
                Kind = "Result",
                DesignDomain = parameter?.Options?.DesignDomain.ToString(),
                Summary = $"solutions: {result?.Solutions?.Count() ?? 0}, error: {result?.Error?.ErrorCode ?? "-"}",
                CreatedUtc = DateTime.UtcNow
            };
        }
    }
}
