namespace RenriRix.Data
{
    /// <summary>
    /// Texts of the about box.
    /// </summary>
    public class AboutAppInfo
    {
        public string Title { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
    }
}
