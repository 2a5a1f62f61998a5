using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Models.Interfaces
{
    public interface IMADEnvironment
    {
        string Id { get; }

        ISpace Space { get; }
    }
}
