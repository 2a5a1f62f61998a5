/*
 * Extends SessionStartedEventData with two command counts held as strings, matching the counts
 * that ProjectClosedEventData adds to its opened-event base.
 */
namespace AlbeTor.Telemetry.McacaProject
{
    class SessionEndedEventData : SessionStartedEventData
    {
        private string p_PlatformCommandCount;

        public string PlatformCommandCount
        {
            get { return p_PlatformCommandCount; }
            set { p_PlatformCommandCount = value; }
        }
        private string p_BelviLixCommandCount;

        public string BelviLixCommandCount
        {
            get { return p_BelviLixCommandCount; }
            set { p_BelviLixCommandCount = value; }
        }
    }
}
