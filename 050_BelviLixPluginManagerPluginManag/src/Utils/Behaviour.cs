
namespace BelviLix.PluginManager.PluginManagerWPF.Utils
{
    public static class Behaviour
    {
        /// <summary>
        /// Whether the plug-in manager opens by itself when a project drawing becomes current (setting AutoStart).
        /// </summary>
        public static bool AutoStart(SettingsStorage.Platform platform, string project)
        {
            return new SettingsStorage().AutoStart;
        }
    }
}
