namespace BelviLix.Plugins.Application.ViewModels
{
    /// <summary>
    /// The user's answer in the project selection view: create a new project or open an existing one.
    /// </summary>
    public class ProjectSelectionViewModel
    {
        public ProjectSelection ProjectStatus { get; set; }
    }
}
