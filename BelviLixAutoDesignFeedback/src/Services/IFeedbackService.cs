namespace BelviLix.AutoDesign.Feedback.Services
{
    /// <summary>
    /// Hands feedback records on.
    /// </summary>
    public interface IFeedbackService
    {
        void Send(Models.Feedback feedback);
    }
}
