namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// One named control value.
    /// </summary>
    public interface IEnvironmentControlValue
    {
        float Value { get; }
        string Name { get; }
        bool IsEqual(IEnvironmentControlValue other);
    }
}
