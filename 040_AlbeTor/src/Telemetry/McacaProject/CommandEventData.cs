/*
 * Adds a project id, a file size and a platform command to the shared base fields. The size is a
 * string, so the caller formats it. The object is sent through the BaseData overload of
 * AddCommand.
 */
namespace AlbeTor.Telemetry.McacaProject
{
    class CommandEventData : BaseData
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
        private string p_PlatformCommand;

        public string PlatformCommand
        {
            get { return p_PlatformCommand; }
            set { p_PlatformCommand = value; }
        }
    }
}
