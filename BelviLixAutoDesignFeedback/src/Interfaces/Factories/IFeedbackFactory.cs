using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.Feedback.Interfaces.Factories
{
    /// <summary>
    /// Builds the feedback records of a routing request and of its result.
    /// </summary>
    public interface IFeedbackFactory
    {
        Models.Feedback CreateParameterFeedback(IMADParameter parameter);

        Models.Feedback CreateResultFeedback(IMADParameter parameter, IMADResult result);
    }
}
