using System;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Reads the value of one action from the raw controller values.
    /// </summary>
    public interface IActionTranslator<in TAction> : IActionTranslator where TAction : struct, Enum
    {
        float TranslateAction(TAction identifier);
    }
}
