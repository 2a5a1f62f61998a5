using BelviLix.AutoDesign.Common.Interfaces.Models;

namespace BelviLix.AutoDesign.Common.Interfaces.Factories
{
    /// <summary>
    /// Typed factory (Windsor) of domain extension references.
    /// </summary>
    public interface IDomainExtensionReferenceFactory
    {
        IDomainExtensionReference Create();
    }
}
