/*
 * Adds display and locale details to the base event fields, all as free-form strings that are
 * neither parsed nor checked. ProjectOpenedEventData builds on this type, and
 * ProjectClosedEventData builds on that one.
 */
namespace AlbeTor.Telemetry.McacaProject
{
    class BaseAndOperatingSystemData : BaseData
    {
        private string p_ScreenResolution;

        public string ScreenResolution
        {
            get { return p_ScreenResolution; }
            set { p_ScreenResolution = value; }
        }
        private string p_TextScaling;

        public string TextScaling
        {
            get { return p_TextScaling; }
            set { p_TextScaling = value; }
        }
        private string p_SystemLocale;

        public string SystemLocale
        {
            get { return p_SystemLocale; }
            set { p_SystemLocale = value; }
        }
        private string p_PlatformLng;

        public string PlatformLng
        {
            get { return p_PlatformLng; }
            set { p_PlatformLng = value; }
        }
    }
}
