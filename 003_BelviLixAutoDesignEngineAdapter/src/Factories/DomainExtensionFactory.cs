using System;
using BelviLix.AutoDesign.Engine.Adapter.Interfaces.Factories;

namespace BelviLix.AutoDesign.Engine.Adapter.Factories
{
    /// <inheritdoc/>
    public class DomainExtensionFactory : IDomainExtensionFactory
    {
        /// <summary>
        /// Uses the parameterless constructor the loading service checked for; gives null when the
        /// instance is not a T.
        /// </summary>
        public T CreateInstance<T>(Type extensionType) where T : class
        {
            if (extensionType == null)
            {
                throw new ArgumentNullException(nameof(extensionType));
            }

            return Activator.CreateInstance(extensionType) as T;
        }
    }
}
