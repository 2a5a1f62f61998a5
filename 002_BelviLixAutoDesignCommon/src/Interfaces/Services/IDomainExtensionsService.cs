using System.Collections.Generic;
using BelviLix.AutoDesign.Common.Interfaces.Models;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// The domain extensions found in the manifests beside the application.
    /// </summary>
    public interface IDomainExtensionsService
    {
        IList<IDomainExtensionReference> References { get; }
    }
}
