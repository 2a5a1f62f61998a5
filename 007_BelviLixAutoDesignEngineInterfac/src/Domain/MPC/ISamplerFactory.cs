namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Creates the action sampler of a control definition.
    /// </summary>
    public interface ISamplerFactory
    {
        IActionSamplerCommon CreateSampler(IControlDefinition cd);
        IReverseSampler CreateReverseSampler(IControlDefinition cd);
    }
}
