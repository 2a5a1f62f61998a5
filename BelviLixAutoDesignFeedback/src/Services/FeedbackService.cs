using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.Feedback.Services
{
    /// <inheritdoc/>
    /// <summary>
    /// No feedback endpoint is configured (the feedback configuration holds none), so records go to
    /// the log.
    /// </summary>
    public class FeedbackService : IFeedbackService
    {
        private readonly IAppServices _appServices;

        public FeedbackService(IAppServices appServices)
        {
            _appServices = appServices;
        }

        public void Send(Models.Feedback feedback)
        {
            if (feedback == null)
            {
                return;
            }

            _appServices.Logger.Log(ErrorLevel.INFO,
                _appServices.ErrorCodeFactory.Create(ErrorLevel.INFO, "FEEDBACK", feedback.Kind.ToUpperInvariant()),
                $"Feedback {feedback.Kind} {feedback.RequestId} ({feedback.DesignDomain}): {feedback.Summary}");
        }
    }
}
