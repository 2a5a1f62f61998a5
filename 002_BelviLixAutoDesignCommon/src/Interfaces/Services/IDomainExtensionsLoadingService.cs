using System;
using System.Runtime.Loader;
using BelviLix.AutoDesign.AppInterfaces.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Models;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Loads the type that implements a domain feature from a domain extension assembly.
    /// </summary>
    public interface IDomainExtensionsLoadingService
    {
        Type LoadDomainFeatureExtensionType(IDomainExtensionReference extRef, DomainFeature feature);
        bool TryLoadDomainFeatureExtensionType(IDomainExtensionReference extRef, DomainFeature feature, out Type extType);
        void SetAssemblyLoadingContext(AssemblyLoadContext alc);
    }
}
