namespace RenriRix.Data
{
    /// <summary>
    /// What the hosting plug-in tells the controller at start: names to use and the applications it runs with.
    /// </summary>
    public class ControllerRuntimeInfo
    {
        public string TempDirName { get; set; }
        public string DialogTitle { get; set; }
        public string EOWPNamePrefix { get; set; }
        public ApplicationInfo Application { get; set; }
        public ApplicationInfo BelviLix { get; set; }
        public ApplicationInfo Platform { get; set; }
    }
}
