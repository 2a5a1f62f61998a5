/*
 * Finds the type that implements a given feature for a domain extension by loading the extension's
 * assembly into an assembly load context and scanning its types for a matching attribute. Loading
 * uses the default context unless SetAssemblyLoadingContext has replaced it. The throwing method
 * reports a missing assembly and a missing type with different error codes. The Try variant turns
 * any exception into a false result with a null type.
 */
using BelviLix.AutoDesign.Common.Enums.Internal;
using BelviLix.AutoDesign.Common.Extensions.Internal;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.AppInterfaces.Enums;
using BelviLix.AutoDesign.AppInterfaces.Attributes;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using System.IO;
using BelviLix.AutoDesign.Common.Models;


namespace BelviLix.AutoDesign.Common.Services
{
    public class DomainExtensionsLoadingService : IDomainExtensionsLoadingService
    {
        private IAppServices _appServices;

        private AssemblyLoadContext AssemblyLoadContext { get; set; }

        public DomainExtensionsLoadingService(IAppServices appServices)
        {
            _appServices = appServices;
            this.AssemblyLoadContext = AssemblyLoadContext.Default;
        }

        public Type LoadDomainFeatureExtensionType(IDomainExtensionReference extRef, DomainFeature feature)
        {
            // SeekAssembly returns null for any load failure, so a bad path or an unloadable file
            // surfaces here as DOMAIN_EXTENSION_LOADING_FAILED instead of the original exception.
            var extAssembly = this.SeekAssembly(extRef);
            if (extAssembly == null)
                throw _appServices.ExceptionFactory.Create(
                    Enums.ErrorLevel.Error,
                    ErrorCode.DOMAIN_EXTENSION_LOADING_FAILED);

            // Null means that no type had both the feature and the reference id, or that a
            // matching type lacked a public parameterless constructor.
            Type? type = GetDomainFeatureExtension(extAssembly, extRef.Id, feature);

            if (type != null)
            {
                return type;
            }

            else
            {
                throw _appServices.ExceptionFactory.Create(
                    Enums.ErrorLevel.Error,
                    ErrorCode.DOMAIN_EXTENSION_NOT_FOUND);
            }
        }

        public bool TryLoadDomainFeatureExtensionType(IDomainExtensionReference extRef, DomainFeature feature, out Type? extType)
        {
            // Every exception is swallowed, including the factory-built ones and any thrown while
            // reading the assembly's types, so callers learn only that loading failed.
            try
            {
                extType = LoadDomainFeatureExtensionType(extRef, feature);
                return extType != null;
            }
            catch (Exception)
            {
                extType = null;
                return false;
            }
        }

        public void SetAssemblyLoadingContext(AssemblyLoadContext alc)
        {
            if (alc == null)
                throw new ArgumentNullException(nameof(alc));

            // Replacing the context does not affect assemblies already loaded; only later
            // SeekAssembly calls use the new one.
            this.AssemblyLoadContext = alc;
        }

        private Assembly? SeekAssembly(IDomainExtensionReference deRef)
        {
            try
            {
                // A relative manifest location is relative to the folder of this assembly, where
                // the DomainExtensions manifests are found.
                var location = Path.IsPathRooted(deRef.Location) ? deRef.Location : Path.Combine(Path.GetDirectoryName(typeof(DomainExtensionsLoadingService).Assembly.Location), deRef.Location);
                // Any exception from the load, such as a missing file or a bad image, is turned
                // into null by the catch below.
                return this.AssemblyLoadContext.LoadFromAssemblyPath(location);
            }
            catch (Exception)
            {
                return null;
            }
        }
        private static Type? GetDomainFeatureExtension(Assembly assembly, string id, DomainFeature feature)
        {
            // Types are checked in the order GetTypes returns them and the first match wins.
            // Attributes declared on base classes count, because the second argument asks for
            // inherited ones.
            foreach (Type type in assembly.GetTypes())
            {
                var attribute = type.GetCustomAttributes(
                  typeof(DomainExtensionsClassAttribute),
                  true
                ).FirstOrDefault() as DomainExtensionsClassAttribute;

                if (attribute != null && attribute.DomainFeature == feature)
                {
                    // Ids are compared ignoring case; for example, a reference id of "shapes"
                    // matches an attribute Id of "Shapes".
                    if (string.Equals(id, attribute?.Id, System.StringComparison.OrdinalIgnoreCase))
                    {
                        if (HasParameterlessConstructor(type))
                        {
                            return type;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// With Type.EmptyTypes, GetConstructor looks for a public instance constructor with no
        /// parameters. A private one, or one whose parameters are all optional, does not count.
        /// </summary>
        static bool HasParameterlessConstructor(Type type)
        {
            return type.GetConstructor(System.Type.EmptyTypes) != null;
        }
    }
}
