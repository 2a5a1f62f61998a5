using System;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Turns sampled action values back into raw controller values.
    /// </summary>
    public interface IActionReverseTranslator<in TAction> where TAction : struct, Enum
    {
        void SetActions(float[] actions);
        float ReverseTranslateAction(TAction identifier);
        float[] ReverseTranslateAllSamples();
    }
}
