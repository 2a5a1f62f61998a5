using BelviLix.AutoDesign.Domain.UFH.Enums;

namespace BelviLix.AutoDesign.Domain.UFH.Actions
{
    /// <summary>
    /// Reads the three raw control values for a single block by the enum's integer value.
    /// </summary>
    public class OneSimulationBlockTranslator : TranslatorBase<ActionSettingSampleOneSimulationBlock>
    {
        private static int actionCount = 3;

        public OneSimulationBlockTranslator() : base(actionCount) { }

        public override float TranslateAction(ActionSettingSampleOneSimulationBlock identifier)
        {
            return TranslateActionAtIndex((int)identifier);
        }

        public override float ReverseTranslateAction(ActionSettingSampleOneSimulationBlock identifier)
        {
            return ReverseTranslateActionAtIndex((int)identifier);
        }
    }
}
