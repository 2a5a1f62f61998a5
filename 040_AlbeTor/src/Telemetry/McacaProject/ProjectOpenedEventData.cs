/*
 * Adds a project id, a FileSharing value and a file size to the display and locale fields of
 * BaseAndOperatingSystemData; ProjectClosedEventData derives from this type and inherits all of
 * them.
 */
namespace AlbeTor.Telemetry.McacaProject
{
    class ProjectOpenedEventData : BaseAndOperatingSystemData
    {
        private string p_ProjectID;

        public string ProjectID
        {
            get { return p_ProjectID; }
            set { p_ProjectID = value; }
        }
        private string p_FileSharing;

        public string FileSharing
        {
            get { return p_FileSharing; }
            set { p_FileSharing = value; }
        }
        private string p_ProjectFileSize;

        public string ProjectFileSize
        {
            get { return p_ProjectFileSize; }
            set { p_ProjectFileSize = value; }
        }
    }
}
