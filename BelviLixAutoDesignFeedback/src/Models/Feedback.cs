using System;

namespace BelviLix.AutoDesign.Feedback.Models
{
    /// <summary>
    /// One feedback record of a routing request: which request, what was asked or answered, and when.
    /// </summary>
    public class Feedback
    {
        public string RequestId { get; set; }

        public string Kind { get; set; }

        public string DesignDomain { get; set; }

        public string Summary { get; set; }

        public DateTime CreatedUtc { get; set; }
    }
}
