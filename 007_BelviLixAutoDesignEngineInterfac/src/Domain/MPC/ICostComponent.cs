namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// One named cost term with its weight.
    /// </summary>
    public interface ICostComponent
    {
        string Name { get; }
        float CostValue { get; }
        float KValue { get; }
    }
}
