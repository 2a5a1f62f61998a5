/*
 * A routing input holding only an identifier and a space.
 */
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Models.Interfaces
{
    public interface IMADEnvironment : IMADModel
    {
        string Id { get; }

        ISpace Space { get; }
    }
}
