using RenriRix.Enums;

namespace RenriRix.Config
{
    /// <summary>
    /// Automatic checks of the product page.
    /// </summary>
    public class AutomationsConfigManager
    {
        /// <summary> How the newer versions of the drawing's products are handled (the configuration's setting; warn by default). </summary>
        public UpdateableChoiceEnum UpdateableProductCheck =>
            System.Enum.TryParse(ConfigManager.Config?.Settings?.UpdateableProductCheck, true, out UpdateableChoiceEnum choice)
                ? choice
                : UpdateableChoiceEnum.WarnOnly;
    }
}
