/*
 * Gives the default language setting.
 */
namespace RenriRix.Config
{
    /// <summary>
    /// Language settings.
    /// </summary>
    public class CultureConfigManager
    {
        /// <summary>
        /// en-US when configuration or setting is missing.
        /// </summary>
        public string DefaultLanguage => ConfigManager.Config?.Settings?.DefaultLanguage ?? "en-US";
    }
}
