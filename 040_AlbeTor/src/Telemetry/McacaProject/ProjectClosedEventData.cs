/*
 * Inherits every project-opened field, including the display and locale ones, and adds two command
 * counts as strings.
 */
namespace AlbeTor.Telemetry.McacaProject
{
    class ProjectClosedEventData : ProjectOpenedEventData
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
