using System;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Turns translated action values into floats, booleans and indices for the actions of TAction.
    /// </summary>
    public interface IActionSampler<TAction, out TActionType> where TAction : struct, Enum
    {
        TActionType ActionType { get; }
        IActionTranslator<TAction> ActionTranslator { get; }
        float SampleFloat(TAction action);
        bool SampleBoolean(TAction action);
        int SampleInteger(TAction action);
        int SampleInteger(TAction action, int limit);
        float GetIndexedSampleValue(TAction action1, int index);
    }
}
