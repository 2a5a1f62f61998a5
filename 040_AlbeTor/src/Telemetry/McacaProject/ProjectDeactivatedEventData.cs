/*
 * Carries the project id, the file size and the same two command counts as ProjectClosedEventData.
 * It derives straight from BaseData, so it has no FileSharing, display or locale fields.
 */
namespace AlbeTor.Telemetry.McacaProject
{
    class ProjectDeactivatedEventData : BaseData
    {
        private string p_ProjectID;

        public string ProjectID
        {
            get { return p_ProjectID; }
            set { p_ProjectID = value; }
        }
        private string p_ProjectFileSize;

        public string ProjectFileSize
        {
            get { return p_ProjectFileSize; }
            set { p_ProjectFileSize = value; }
        }
        /// <summary>
        /// The counts are held as text, so any number must be formatted before it is assigned.
        /// </summary>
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
