namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// The part of every action sampler that does not depend on its action enum.
    /// </summary>
    public interface IActionSamplerCommon
    {
        IActionTranslator Translator { get; }
        IActionSampleRecorder ActionSampleRecorder { get; set; }
    }
}
