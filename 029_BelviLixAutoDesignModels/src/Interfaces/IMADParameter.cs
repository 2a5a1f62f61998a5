/*
 * Full routing request: identifier, timing metadata, options and the space to route in.
 */
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Models.Interfaces
{
    public interface IMADParameter : IMADModel
    {
        string Id { get; }

        IParameterMetaData MetaData { get; }

        IOptions Options { get; }

        ISpace Space { get; }
    }
}
