namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Creates the sample mapper of an action, by name or by action count.
    /// </summary>
    public interface ISampleMapperFactory
    {
        ISampleMapper Create(string actionName, int actionLength);
    }
}
