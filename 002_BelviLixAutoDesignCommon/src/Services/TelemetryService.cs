/*
 * Builds a data record from an error, serializes it to JSON with data contracts and posts it to
 * the configured endpoint, blocking until the server answers.
 */
using System;
using System.Net.Http;
using System.Text;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Utils;

namespace BelviLix.AutoDesign.Common.Services
{
    /// <summary>
    /// Posts errors as JSON to the telemetry endpoint of the configuration. Without a configured
    /// endpoint nothing can be sent, and sending fails.
    /// </summary>
    public class TelemetryService : ITelemetryService
    {
        /// <summary>
        /// One client is shared by all instances, and a request lasting over 30 seconds is
        /// cancelled and throws.
        /// </summary>
        private static readonly HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };

        public TelemetryService(ITelemetryConfigurationService configuration)
        {
            Configuration = configuration;
        }

        private ITelemetryConfigurationService Configuration { get; }

        public void SendErrorTelemetry(IMADException madEx)
        {
            if (madEx == null) throw new ArgumentNullException(nameof(madEx));

            // The endpoint is read on each send, so an endpoint configured later is used without
            // recreating the service.
            Uri endpoint = Configuration.Endpoint ?? throw new InvalidOperationException("No telemetry endpoint is configured.");

            // Message is null when the error is not also an Exception, while AsString keeps its
            // full ToString text.
            var data = new MADExceptionData()
            {
                IsHandled = madEx.IsHandled,
                ErrorCode = madEx.ErrorCode,
                Level = madEx.Level,
                FriendlyMessage = madEx.FriendlyMessage,
                DeveloperMessage = madEx.DeveloperMessage,
                Message = (madEx as Exception)?.Message,
                AsString = madEx.ToString()
            };
            string json = SerializationUtils.SerializeToJSONUsingDataContracts(data);

            // The post runs synchronously, so the calling thread waits for the response or the
            // timeout.
            using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
            using (HttpResponseMessage response = client.PostAsync(endpoint, content).GetAwaiter().GetResult())
            {
                // Any non-success status, such as 500, throws HttpRequestException to the caller.
                response.EnsureSuccessStatusCode();
            }
        }
    }
}
