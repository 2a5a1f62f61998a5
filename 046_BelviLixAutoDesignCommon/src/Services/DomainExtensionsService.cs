/*
 * Builds the list of domain extension references once, at construction, by reading every JSON
 * manifest in a DomainExtensions folder beside the assembly that defines the IAppServices
 * implementation passed in, and then logs how many it found. A missing folder is only logged and
 * leaves the list empty, while an unreadable or malformed manifest stops construction with an
 * exception.
 */
using BelviLix.AutoDesign.Common.Enums.Internal;
using BelviLix.AutoDesign.Common.Extensions.Internal;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace BelviLix.AutoDesign.Common.Services
{
    public class DomainExtensionsService : IDomainExtensionsService
    {
        private IAppServices _appServices;

        public DomainExtensionsService(IAppServices appServices)
        {
            _appServices = appServices;
            this.References = new List<IDomainExtensionReference>();

            // The count is logged after the scan, so it includes every manifest read; if the scan
            // throws, nothing is logged.
            this.SeekExtensionsFolder();
            _appServices.Logger.LogMessage(MessageCode.DOMAIN_EXTENSIONS_FOUND, this.References.Count.ToString());
        }

        public IList<IDomainExtensionReference> References { get; }

        private void SeekExtensionsFolder()
        {
            // The base folder comes from the runtime type of _appServices, not from this class.
            // The static extensionFolder field is initialized before any constructor runs, so it
            // is already set here.
            string deLocation = Path.Combine(Path.GetDirectoryName(_appServices.GetType().Assembly.Location), extensionFolder);

            if (Directory.Exists(deLocation))
            {
                try
                {
                    var files = Directory.GetFiles(deLocation, "*.json");
                    var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

                    foreach (string file in files)
                    {
                        string content = File.ReadAllText(file);
                        try
                        {
                            // Property names are matched ignoring case. The first malformed file
                            // throws DOMAIN_EXTENSION_DESERIALIZATION_FAILED, the files after it
                            // are not read, and the constructor does not complete.
                            var reference = JsonSerializer.Deserialize<DomainExtensionReference>(content, options);
                            this.References.Add(reference);
                        }
                        catch (JsonException)
                        {
                            throw _appServices.ExceptionFactory.Create(Enums.ErrorLevel.Error, ErrorCode.DOMAIN_EXTENSION_DESERIALIZATION_FAILED);
                        }
                    }
                }
                catch (IOException e)
                {
                    // File-access and permission failures for the folder or any single file are
                    // both wrapped as DOMAIN_EXTENSION_MANIFEST_NOT_AVAILABLE, with the original
                    // exception kept as the inner one.
                    throw _appServices.ExceptionFactory.Create(Enums.ErrorLevel.Error, ErrorCode.DOMAIN_EXTENSION_MANIFEST_NOT_AVAILABLE, e);
                }
                catch (UnauthorizedAccessException e)
                {
                    throw _appServices.ExceptionFactory.Create(Enums.ErrorLevel.Error, ErrorCode.DOMAIN_EXTENSION_MANIFEST_NOT_AVAILABLE, e);
                }
            }
            else
            {
                _appServices.Logger.LogMessage(MessageCode.DOMAIN_EXTENSION_FOLDER_NOT_EXISTS, deLocation);
            }
        }

        private static string extensionFolder = "DomainExtensions";
    }
}
