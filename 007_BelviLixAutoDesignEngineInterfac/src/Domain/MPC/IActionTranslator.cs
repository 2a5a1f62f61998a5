namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Holds the raw controller values of one step.
    /// </summary>
    public interface IActionTranslator
    {
        void SetActions(float[] actions);
        float[] TranslateAllActions();
    }
}
