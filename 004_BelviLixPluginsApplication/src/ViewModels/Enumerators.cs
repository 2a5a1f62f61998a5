/*
 * Four enumerations name install and spaces view modes, target host platforms, and
 * project-selection choices for the plugin application's view models.
 */
namespace BelviLix.Plugins.Application.ViewModels
{
    public enum InstallViewMode
    {
        /// <summary>
        /// Numbering starts at 1, so an uninitialized value of 0 matches no named member.
        /// </summary>
        InsertCommand = 1,
        UpdateCommand,
        ViewDataCommand
    }

    public enum PluginPlatform
    {
        /// <summary>
        /// Zero is the default value of any unset PluginPlatform field.
        /// </summary>
        NotDefined = 0,
        Revit,
        AutoCAD
    }

    public enum SpacesViewMode
    {
        SpacesViewModeUpload = 1,
        SpacesViewModeImport
    }

    public enum ProjectSelection
    {
        Create = 0,
        Open,
        Cancel
    }
}
