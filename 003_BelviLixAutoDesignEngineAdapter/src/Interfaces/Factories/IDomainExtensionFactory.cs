using System;

namespace BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories
{
    /// <summary>
    /// Creates a domain extension from its type, found by the domain extension loading service.
    /// </summary>
    public interface IDomainExtensionFactory
    {
        T CreateInstance<T>(Type extensionType) where T : class;
    }
}
