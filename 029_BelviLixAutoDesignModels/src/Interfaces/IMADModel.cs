namespace BelviLix.AutoDesign.Models.Interfaces
{
    /// <summary>
    /// A routing input handed to an engine: a parameter or an environment.
    /// </summary>
    public interface IMADModel
    {
    }
}
