/*
 * Downloads, unpacks and prepares a product's data files, and fills in missing cloud metadata.
 * HandleProductDataStreams drives the main path: it downloads a ZIP through
 * GetProductAttachmentStream, which builds its address with GetAttachmentUrl. UnzipStreams splits
 * the ZIP into QPD, MRV and RFA streams, and then modifications, finalization and the RFA-or-QPD
 * choice run in that order. Separately, FillDataFields collects the reference GUIDs whose cloud
 * data is missing, posts them in a single request and copies the matching results back. The
 * ProductData instance is the shared state that every step reads and changes, and most failures
 * come out as MCCException carrying a ResourceCode.
 */
using RenriRix.Data;
using RenriRix.Data.Cloud;
using RenriRix.Data.PartnerApi;
using RenriRix.Enums;
using RenriRix.Exceptions;
using RenriRix.Extensions;
using RenriRix.Factories;
using RenriRix.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace RenriRix.Handlers
{
    /// <summary>
    /// Stateless static helpers; everything a call needs comes from its arguments, the ProductData
    /// it mutates, or ConfigManager settings.
    /// </summary>
    public static class ProductDataHandler
    {
        #region Finalize Data

        /// <summary>
        /// Chooses one finalization path for data that already holds a QPD or MRV stream. An MRV
        /// stream wins over a QPD stream when both are present. Null data or info, or data with
        /// neither stream, returns silently without changes.
        /// </summary>
        public static void FinalizeData(IDalneNexSearchProductsArgs info, ProductData data)
        {
            try
            {
                if (data == null || (!data.HasQpdStream && !data.HasMrvStream) || info == null)
                    return;

                // Handle as MRV
                if (data.HasMrvStream)
                {
                    // The true flag marks MRV handling, and the QPD branch below is skipped by the
                    // return.
                    QpdUtils.SetAdditionalProductData(data, true);
                    return;
                }

                // Handle as QPD...
                if (data.HasQpdStream)
                {
                    // Fail safe for size database
                    if (info.CreateSizeDatabase && string.IsNullOrEmpty(data.VariantID))
                        data.VariantID = data.ProductID;

                    // A size database takes precedence over a family database if both flags are
                    // set. When neither flag is set, the plain QPD additional-data step runs
                    // instead.
                    if (info.CreateSizeDatabase)
                        HandleCreateSizeDatabase(info, data);
                    else if (info.CreateFamilyDatabase)
                        HandleCreateFamilyDatabase(info, data);
                    else
                        QpdUtils.SetAdditionalProductData(data, false);
                }

            }
            catch (MCCException) { throw; }
            catch (Exception e)
            {
                // Any non-MCC exception, including one from the helpers below, is wrapped as
                // ErrorFinalizeDataFailed; MCCExceptions pass through untouched so their original
                // ResourceCode survives.
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorFinalizeDataFailed, e);
            }
        }

        /// <summary>
        /// Applies the product modifications to the MRV stream when useMrvInsteadOfQpd is true,
        /// otherwise to the QPD stream. HandleProductDataStreams calls this before FinalizeData.
        /// </summary>
        public static void HandleModifications(ProductData data, bool useMrvInsteadOfQpd = false)
        {
            try
            {
                ErrorHandler.LogError("Handling modifications for: " + data.ToShortProductInfoString(), ErrorLevel.INFO);

                QpdUtils.ApplyModifications(data, useMrvInsteadOfQpd);
            }
            catch (MCCException) { throw; }
            catch (Exception e)
            {
                // The null-conditional keeps the error message buildable even when data itself is
                // null.
                var dataString = data?.ToShortProductInfoString();
                const string err = "ApplyModifications throw an exception.";
                var errorString = err + " data: " + dataString;

                // The short product string is appended so the resulting MCCException identifies
                // which product failed.
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorApplySelectionToolModifications, e, errorString);
            }
        }

        /// <summary>
        /// Only reached from FinalizeData after VariantID has been defaulted to ProductID, so the
        /// size database always sees a non-empty variant ID.
        /// </summary>
        private static void HandleCreateSizeDatabase(IDalneNexSearchProductsArgs info, ProductData data)
        {
            try
            {
                ErrorHandler.LogError("Handling create size database for: " + data.ToShortProductInfoString(), ErrorLevel.INFO);

                QpdUtils.CreateSizeDatabase(info, data);
            }
            catch (MCCException) { throw; }
            catch (Exception e)
            {
                var dataString = data?.ToShortProductInfoString();
                const string err = "CreateSizeDatabase throw an exception. See log for additional details.";
                var errorString = err + " data: " + dataString;

                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorCreateSizeDatabaseFailed, e, errorString);
            }
        }

        /// <summary>
        /// Reached only when CreateSizeDatabase is false and CreateFamilyDatabase is true.
        /// </summary>
        private static void HandleCreateFamilyDatabase(IDalneNexSearchProductsArgs info, ProductData data)
        {
            try
            {
                ErrorHandler.LogError("Handling create family database for: " + data.ToShortProductInfoString(), ErrorLevel.INFO);

                QpdUtils.CreateFamilyDatabase(info, data);
            }
            catch (MCCException) { throw; }
            catch (Exception e)
            {
                var dataString = data?.ToShortProductInfoString();
                const string err = "CreateFamilyDatabase throw an exception. See log for additional details.";
                var errorString = err + " data: " + dataString;

                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorCreateFamilyDatabaseFailed, e, errorString);
            }
        }

        #endregion

        #region Save Data

        /// <summary>
        /// Writes the product's QPD bytes to a uniquely named temp file and returns its path, or
        /// null if writing failed. QpdStream must be non-null; its full Length is read from the
        /// current position into one buffer.
        /// </summary>
        public static string SaveDataToTempFolder(IProductData data)
        {
            // The base name is ProductID, followed by an underscore and VariantID when a variant
            // exists. For example, ProductID "AB/12" with no variant becomes "AB/12", and the
            // filter below turns it into "AB12".
            string name = data.ProductID + (string.IsNullOrEmpty(data.VariantID) ? "" : "_" + data.VariantID);
            char[] invalidChars = Path.GetInvalidFileNameChars();
            name = new string(name.Where(c => !invalidChars.Contains(c)).ToArray());

            // The length is cast to int, so the stream has to fit in a single byte array.
            int count = (int)data.QpdStream.Length;
            byte[] dataBytes = new byte[count];
            data.QpdStream.Read(dataBytes, 0, count);

            return SaveDataToTempFile(dataBytes, name);
        }

        /// <summary>
        /// Any IO or permission failure is absorbed and reported as a null return instead of an
        /// exception, so callers must check for null.
        /// </summary>
        private static string SaveDataToTempFile(byte[] data, string name)
        {
            string file;
            try
            {
                // Path.GetTempPath ends with a directory separator, so the folder becomes the user
                // temp directory plus "RenriRix".
                string temp = string.Format("{0}RenriRix", Path.GetTempPath());
                if (!Directory.Exists(temp)) Directory.CreateDirectory(temp); // If not, create dir.

                // A UTC timestamp down to the second is appended, so saving the same product twice
                // in different seconds yields separate files.
                file = string.Format("{0}\\{1}_{2}.qpd", temp, name, DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                File.WriteAllBytes(file, data);
            }
            catch (Exception)
            {
                file = null;
            }

            return file;
        }

        #endregion

        #region Download Data

        /// <summary>
        /// Builds the download URL for one content type by appending a path to the configured QPD
        /// API base, without adding a separator, so the base is expected to end in a slash. Missing
        /// references raise an MCCException rather than yielding a partial URL.
        /// </summary>
        public static string GetAttachmentUrl(ProductData data, ContentType type = ContentType.QPD, ITokenProvider tokenProvider = null)
        {
            string url = ConfigManager.Endpoint.GetUrl(DalneNexUrl.QpdApi);

            switch (type)
            {
                // QPD and MRV share a rule: a manufacturer plus attachment reference pair is
                // preferred, and the product reference is the fallback.
                case ContentType.QPD:
                case ContentType.MRV:
                    if (!string.IsNullOrEmpty(data.ManufacturerReference) && !string.IsNullOrEmpty(data.AttachmentReference))
                        url += "api/attachment/" + data.ManufacturerReference + "/" + data.AttachmentReference;
                    else if (!string.IsNullOrEmpty(data.ProductReference))
                        url += "api/qpd/" + data.ProductReference;
                    else
                        throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdReferencesMissing, "All returned QPD references where null. Download link to the QPD file cannot be created.");
                    break;

                case ContentType.RFA:
                    // RFA has no fallback and needs both the manufacturer reference and the first
                    // RFA attachment reference.
                    if (!string.IsNullOrEmpty(data.ManufacturerReference) && !string.IsNullOrEmpty(data.FirstRfaAttachmentRef))
                        url += "api/attachment/" + data.ManufacturerReference + "/" + data.FirstRfaAttachmentRef;
                    else
                        throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorRfaReferencesMissing, "All returned RFA references where null. Download link to the RFA file cannot be created.");
                    break;

                case ContentType.ZIP:
                    // A collection attachment takes priority over the product reference. First
                    // throws if no collection attachment has Type "CustomQpd". The fallback path
                    // uses TargetPlatform, which HandleProductDataStreams sets before downloading.
                    if (data.HasCollectionAttachment)
                        url += "api/connect/by-attachment-id/qpd/" + data.CollectionAttachments.First(x => x.Type == "CustomQpd").Uri;
                    else if (!string.IsNullOrEmpty(data.ProductReference))
                        url += $"api/connect/attachment/{data.ProductReference}/{data.TargetPlatform}";
                    else
                        throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdReferencesMissing, "Product references where null. Download link to the ZIP file cannot be created.");
                    break;

                case ContentType.Unknown:
                default:
                    throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdReferencesMissing, $"Unknown content type, '{type}' to be downloaded.");
            }

            // The application ID and token go in the query string only when a token provider is
            // given. The dalnenex path authenticates with a header instead.
            if (tokenProvider != null)
            {
                // The application ID in the query string is fixed regardless of the ID chosen by
                // the caller in GetProductAttachmentStream.
                string appId = "belvilix19";
                url += string.Format("?applicationId={0}&token={1}", appId, tokenProvider.GetToken());
            }

            return url;
        }

        /// <summary>
        /// Handles the method calls to ensure that product data stream is created.
        /// Depending on what data are returned streams will be create and fields will be update.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="info"></param>
        /// <param name="tokenProvider"></param>
        public static void HandleProductDataStreams(ProductData data, DalneNexConnectionInfo info, ITokenProvider tokenProvider)
        {
            // Only the ZIP path is supported here, so a product without a ZIP on the cloud fails
            // immediately with ErrorQpdReferencesMissing.
            if (!data.HasZipAvailableOnCloud)
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdReferencesMissing);

            // This has to be set before the download because GetAttachmentUrl embeds
            // TargetPlatform in the ZIP URL.
            data.TargetPlatform = info.Platform;

            // The application ID from configuration decides whether GetProductAttachmentStream
            // uses query-string or header authentication.
            MemoryStream stream = GetProductAttachmentStream(data, ConfigManager.CloudApi.GetApplicationIdForDownload(info), tokenProvider, ContentType.ZIP);

            // For ZIP this unpacks the archive, filling QpdStream, MrvStream and RfaStream from
            // the entries it contains.
            SetStreamBasedOnType(data, stream, ContentType.ZIP);

            if (data.HasQpdStream || data.HasMrvStream)
            {
                // Modifications target the MRV stream when one exists, matching FinalizeData's
                // preference for MRV. They must run before finalization.
                HandleModifications(data, data.HasMrvStream);
                FinalizeData(info, data);
            }

            // Sort decision on whether to user RFA or QPD (if such a decision has not already been done).
            DefineUseRfa(data, info.IsBelviLixUser(), info.IsSelectionTool());
            // The log names the RFA file when RFA is used and falls back to ProductID when
            // ProductCode is null.
            ErrorHandler.LogError($"Using {(data.UseRfa == true ? $"RFA ({nameof(data.QpdRfaFileName)} = \"{data.QpdRfaFileName}\")" : "QPD (or MRV)")} for {data.ProductCode ?? data.ProductID} insert.", ErrorLevel.INFO);

            // The RFA choice can come from configuration or earlier data rather than from the
            // download itself, so a missing RFA stream is caught here instead of failing later
            // during insertion.
            if (data.UseRfa == true && !data.HasRfaStream)
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorRfaReferencesMissing, "RFA stream is missing.");

            if (!data.HasDataStream)
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorMissingProductData, "No data stream exists.");
        }

        /// <summary>
        /// Routes a downloaded stream into the matching ProductData field. A ZIP is not stored
        /// itself but unpacked into the individual streams.
        /// </summary>
        private static void SetStreamBasedOnType(ProductData data, MemoryStream stream, ContentType type)
        {
            switch (type)
            {
                case ContentType.QPD:
                    data.QpdStream = stream;
                    break;
                case ContentType.MRV:
                    data.MrvStream = stream;
                    break;
                case ContentType.RFA:
                    data.RfaStream = stream;
                    break;
                case ContentType.ZIP:
                    UnzipStreams(data, stream);
                    break;
                case ContentType.Unknown:
                default:
                    throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdReferencesMissing, $"Unknown content type, '{type}' to be downloaded.");
            }
        }

        /// <summary>
        /// Sets data.UseRfa. The forced-QPD case wins first. Otherwise the registry preference
        /// forces true. Otherwise a value already on data is kept. Only when none of these apply is
        /// RFA chosen, and then only if an RFA file actually exists.
        /// </summary>
        private static void DefineUseRfa(ProductData data, bool isBelviLixUse, bool isSelectionTool)
        {
            // BelviLix users and the Selection Tool always get QPD, whatever the registry or the
            // data say.
            if (isBelviLixUse || isSelectionTool)
            {
                data.UseRfa = false; // BelviLix download only download QPD, thus RFA is never used. In addition, BelviLix Selection Tool also preferes QPD.
                return;
            }

            // A non-null UseRfa set earlier counts as an existing decision and is kept unless the
            // registry forces RFA.
            bool? preferRfa = data.UseRfa;
            if (ConfigManager.Registry.PreferRfa)
                preferRfa = true;

            // Example: with no RFA stream, QpdRfaFileName set and QmodelId_2013 non-empty, objRfa
            // starts true, is cleared by the next check, and UseRfa becomes false if no preference
            // exists.
            bool objRfa = data.HasRfaStream || !string.IsNullOrEmpty(data.QpdRfaFileName);
            if (objRfa && !data.HasRfaStream && !string.IsNullOrEmpty(data.QmodelId_2013))
                objRfa = false; // If only reference and QpdRfaFileName is not null even though only downloading a QPD, just clear it (no reason to have a reference to a non-existing file).

            if (preferRfa.HasValue)
                data.UseRfa = preferRfa.Value;
            else
                data.UseRfa = objRfa;
        }

        /// <summary>
        /// Copies every named entry into its own MemoryStream and assigns it by extension, compared
        /// case-insensitively via ToUpper. A later entry of the same type replaces an earlier one,
        /// but QpdRfaFileName keeps the first RFA name when it was empty. For example, entries
        /// a.qpd, b.rfa, c.rfa and notes.txt give the QPD from a, the RFA bytes from c and the name
        /// b.rfa, and log "QPD x 1, RFA x 2" and "TXT x 1".
        /// </summary>
        public static void UnzipStreams(ProductData data, MemoryStream zipStream)
        {
            try
            {
                // An empty or unreadable stream is rejected as ArgumentNullException, which the
                // general catch below turns into ErrorZipUnzipFailed.
                if (zipStream == null || !zipStream.CanRead || zipStream.Length == 0)
                    throw new ArgumentNullException(nameof(zipStream));

                using (ZipArchive archive = new ZipArchive(zipStream, ZipArchiveMode.Read))
                {
                    Dictionary<string, int> supportedTypes = new Dictionary<string, int>();
                    Dictionary<string, int> unsupportedTypes = new Dictionary<string, int>();

                    foreach (ZipArchiveEntry file in archive.Entries)
                    {
                        // Entries with an empty Name, such as directory entries, carry no file
                        // data and are skipped.
                        if (string.IsNullOrEmpty(file.Name))
                        {
                            ErrorHandler.LogError("Zipped entry name is null or empty!", ErrorLevel.INFO);
                            continue;
                        }

                        Stream entryStream = file.Open();
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            entryStream.CopyTo(memoryStream);

                            // A name with no extension yields an empty string and is counted under
                            // the unsupported types.
                            string extension = Path.GetExtension(file.Name).Trim('.').ToUpper();
                            switch (extension)
                            {
                                case "MRV":
                                    // Each stream is built from a fresh array, so it starts at
                                    // position 0 and stays usable after the temporary memoryStream
                                    // is disposed.
                                    data.MrvStream = new MemoryStream(memoryStream.ToArray());
                                    supportedTypes.IncreaseValue(extension);
                                    break;
                                case "QPD":
                                    data.QpdStream = new MemoryStream(memoryStream.ToArray());
                                    supportedTypes.IncreaseValue(extension);
                                    break;
                                case "RFA":
                                    data.RfaStream = new MemoryStream(memoryStream.ToArray());
                                    if (string.IsNullOrEmpty(data.QpdRfaFileName))
                                        data.QpdRfaFileName = file.Name;

                                    supportedTypes.IncreaseValue(extension);
                                    break;
                                default:
                                    unsupportedTypes.IncreaseValue(extension);
                                    break;
                            }
                        }
                    }

                    if (supportedTypes.Count > 0)
                    {
                        // Each extension is listed with its tally from IncreaseValue, in the form
                        // "KEY x N".
                        string val = string.Join(", ", supportedTypes.ToList().ConvertAll(kvp => $"{kvp.Key} x {kvp.Value}"));
                        ErrorHandler.LogError("Product data ZIP contained the following supported file types: " + val, ErrorLevel.INFO);
                    }

                    if (unsupportedTypes.Count > 0)
                    {
                        string val = string.Join(", ", unsupportedTypes.ToList().ConvertAll(kvp => $"{kvp.Key} x {kvp.Value}"));
                        ErrorHandler.LogError("Product data ZIP contained the following unsupported file types: " + val, ErrorLevel.INFO);
                    }
                }
            }
            catch (MCCException) { throw; }
            catch (Exception e)
            {
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorZipUnzipFailed, e);
            }
        }

        /// <summary>
        /// Downloads one attachment and returns its bytes in a MemoryStream at position 0. The
        /// application ID decides how the request is authenticated: query-string token,
        /// authorization header, or rejection. HTTP and network failures are mapped to specific
        /// ResourceCodes so callers can tell a timeout, an exhausted quota, missing data and proxy
        /// problems apart.
        /// </summary>
        public static MemoryStream GetProductAttachmentStream(ProductData data, string applicationId, ITokenProvider tokenProvider, ContentType type = ContentType.QPD)
        {
            try
            {
                // Validate input...
                if (string.IsNullOrEmpty(applicationId))
                    throw new ArgumentException("The given application ID is null or empty.", nameof(applicationId));
                // Unknown is rejected here before any request is made, although GetAttachmentUrl
                // would also reject it.
                if (type == ContentType.Unknown)
                    throw new ArgumentException("The given content type is unknown.", nameof(type));

                // Create download url and perform the HTTP GET...
                string downloadUrl;
                using (WebClient client = new WebClient())
                {
                    // The configured proxy is applied before the download so every request follows
                    // the active proxy settings.
                    client.Proxy = ConfigManager.Proxy.ActiveWebProxy;

                    switch (applicationId)
                    {
                        // This ID is rejected explicitly so the caller gets a distinct message
                        // rather than the generic invalid-ID error.
                        case "belvilix":
                            throw new ArgumentException("An obsolete application ID was given as an argument.", nameof(applicationId));
                        case "belvilix19":
                            downloadUrl = GetAttachmentUrl(data, type, tokenProvider);
                            break;
                        case "dalnenex":
                            // No token provider is passed, so the URL has no query string and
                            // authentication relies only on the header added next.
                            downloadUrl = GetAttachmentUrl(data, type);
                            DalneNexAuthenticationHandler.AddAuthorizationHeader(client, data.DalneNexTokenSchema, data.DalneNexToken);
                            break;
                        default:
                            throw new ArgumentException("An invalid application ID was given as an argument.", nameof(applicationId));
                    }

                    // Only the part before '?' is logged, which keeps the application ID and token
                    // out of the log.
                    ErrorHandler.LogError($"Attempting to download product data stream from '{downloadUrl.Split('?')[0]}'", ErrorLevel.INFO);
                    byte[] dataArray = client.DownloadData(downloadUrl);
                    if (dataArray == null) throw new Exception("No data downloaded");

                    // Log the size of the data we just got...
                    ErrorHandler.LogError($"Downloaded {dataArray.Length} bytes from the url.", ErrorLevel.INFO);

                    return new MemoryStream(dataArray);
                }
            }
            catch (WebException e)
            {
                // HTTP status codes are checked first. Codes not listed here fall through to the
                // WebExceptionStatus mapping, which ends with a generic ErrorQpdDownloadFailed.
                var response = e.Response as HttpWebResponse;
                string webStatus = response != null ? $"(HTTP {(int)response.StatusCode})" : null;

                if (response != null)
                {
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.RequestTimeout:
                        case HttpStatusCode.GatewayTimeout:
                            throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdDownloadFailedTimeout, webStatus, e);
                        // A 429 response is reported as downloads exhausted rather than as a
                        // generic failure.
                        case HttpStatusCode.TooManyRequests: // 429
                            throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorDownloadsExhausted, webStatus, e);
                        // Moved, NotFound and Gone are all treated as the data not being available
                        // at that address.
                        case HttpStatusCode.Moved:
                        case HttpStatusCode.NotFound:
                        case HttpStatusCode.Gone:
                            throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdDownloadFailedMissingData, webStatus, e);
                    }
                }

                switch (e.Status)
                {
                    case WebExceptionStatus.ConnectFailure:
                    case WebExceptionStatus.ReceiveFailure:
                    case WebExceptionStatus.SendFailure:
                    case WebExceptionStatus.PipelineFailure:
                    case WebExceptionStatus.ConnectionClosed:
                        throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdDownloadFailedNetworkError, webStatus, e);
                    case WebExceptionStatus.Timeout:
                        throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdDownloadFailedTimeout, webStatus, e);
                    case WebExceptionStatus.RequestProhibitedByProxy:
                        throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdDownloadFailedProxyError, webStatus, e);
                    default:
                        throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdDownloadFailed, webStatus, e);
                }
            }
            catch (MCCException) { throw; }
            catch (Exception e)
            {
                // This exception must capture all others that could be a result of data is null or empty.
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorQpdDownloadFailed, e, "Product data download failed, see inner exception (in log) for more details.");
            }
        }

        #endregion

        #region Fill Data

        /// <summary>
        /// Non-throwing wrapper around FillDataFields: it returns true only when the fill finished,
        /// and false for a null or empty set or for any logged failure.
        /// </summary>
        public static bool TryFillDataFields(ProductDataSet dataSet)
        {
            try
            {
                if (dataSet == null || !dataSet.HasProductDatas())
                    return false;

                FillDataFields(dataSet);
                return true;
            }
            catch (MCCException mccex)
            {
                ErrorHandler.LogError(mccex);
                return false;
            }
            catch (Exception e)
            {
                ErrorHandler.LogError("Failed to fill product data fields from Cloud. " + e, ErrorLevel.INFO);
                return false;
            }
        }

        /// <summary>
        /// May throw MCC or WebExceptions.
        /// </summary>
        /// <param name="dataSet"></param>
        public static void FillDataFields(ProductDataSet dataSet)
        {
            try
            {
                // Every exception is wrapped as ErrorMetaDataHandling, including MCCExceptions
                // raised inside, so callers see a single ResourceCode. A WebException additionally
                // carries its HTTP status text.
                FillDataFieldsFromCloud(dataSet);
            }
            catch (WebException webex)
            {
                var response = webex.Response as HttpWebResponse;
                string webStatus = response != null ? $"(HTTP {(int)response.StatusCode})" : null;
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorMetaDataHandling, webStatus, webex, "Failed to fill product data fields from PartnerAPI.");
            }
            catch (Exception e)
            {
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorMetaDataHandling, e, "Failed to fill product data fields.");
            }
        }

        /// <summary>
        /// Requests metadata only for references that need it, then applies each result to its
        /// product. The variant result is applied after the product result, so variant values are
        /// written last. A missing or empty response body raises ErrorGetProductMetaData.
        /// </summary>
        private static void FillDataFieldsFromCloud(ProductDataSet dataSet)
        {
            HashSet<string> refGuids = GetRefGuidsWithMissingData(dataSet);
            // If nothing is missing, no request is made at all.
            if (refGuids == null || refGuids.Count == 0) return;

            string response;
            SynchronizationContext original = SynchronizationContext.Current;
            // Clearing the synchronization context before blocking on the async call stops its
            // continuation from being posted back to a context this thread is blocked on, which
            // could deadlock. The finally block restores the original context even if the request
            // throws.
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                response = GetProductDataJson(refGuids).ConfigureAwait(false).GetAwaiter().GetResult();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(original);
            }

            if (string.IsNullOrEmpty(response))
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorGetProductMetaData);

            GetProductDatasResult result = JsonConvert.DeserializeObject<GetProductDatasResult>(response);
            foreach (ProductData data in dataSet.ProductDataList)
            {
                // References absent from the result are simply left unchanged.
                GetProductDataProduct product = result.GetProduct(data.ProductReference);
                if (product != null) data.FillCloudData(product);

                if (!string.IsNullOrEmpty(data.VariantReference))
                {
                    product = result.GetProduct(data.VariantReference);
                    if (product != null) data.FillCloudData(product);
                }
            }
        }

        /// <summary>
        /// Sends the reference GUIDs as JSON to the products endpoint. UploadStringTaskAsync uses
        /// POST by default, and the call returns the raw response body. The base URL is trimmed of
        /// a trailing slash first, so "base/" and "base" both become "base/api/products".
        /// </summary>
        public static async Task<string> GetProductDataJson(HashSet<string> refGuids)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    string url = ConfigManager.Endpoint.GetUrl(DalneNexUrl.QpdApi);
                    url = url.TrimEnd('/') + "/api/products";
                    client.Proxy = ConfigManager.Proxy.ActiveWebProxy;
                    client.Headers.Add("Content-Type", "application/json");
                    client.Headers.Add("Accept", "application/json");

                    // From is always 0, and every collected GUID goes into this single request.
                    GetProductDatasArgs args = new GetProductDatasArgs()
                    {
                        From = 0,
                        ProductReferenceGuids = refGuids,
                    };
                    string data = JsonConvert.SerializeObject(args);

                    return await client.UploadStringTaskAsync(url, data).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Both request and serialization failures surface as ErrorGetProductMetaData with
                // the original exception inside.
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorGetProductMetaData, e);
            }
        }

        /// <summary>
        /// Returns null for a null or empty set, otherwise a possibly empty set of GUIDs. The
        /// HashSet removes duplicates when several products share a reference. Any product without
        /// a ProductReference aborts the whole collection with an ArgumentException, which
        /// FillDataFields wraps as ErrorMetaDataHandling.
        /// </summary>
        private static HashSet<string> GetRefGuidsWithMissingData(ProductDataSet dataSet)
        {
            if (dataSet == null || !dataSet.HasProductDatas())
                return null;

            HashSet<string> output = new HashSet<string>();
            foreach (ProductData data in dataSet.ProductDataList)
            {
                if (string.IsNullOrEmpty(data.ProductReference))
                    throw new ArgumentException("ProductData is missing product reference GUID.");

                if (data.IsMissingProductCloudData()) output.Add(data.ProductReference);

                // Variant data is checked separately, so a product whose own data is complete can
                // still contribute its variant GUID.
                if (!string.IsNullOrEmpty(data.VariantReference))
                    if (data.IsMissingVariantCloudData()) output.Add(data.VariantReference);
            }

            return output;
        }

        #endregion
    }
}
