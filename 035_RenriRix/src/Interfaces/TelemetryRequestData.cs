/*
 * Plain holder pairing a string Id with an untyped Metric object.
 */
namespace RenriRix.Interfaces
{
    public class TelemetryRequestData
    {
        public string Id { get; set; }

        public object Metric { get; set; }
    }
}
