/*
 * Checks a configured update service for a newer plug-in and downloads it into the temporary
 * folder, recording the outcome in properties that callers read afterwards. Initialize resets the
 * check flags. TryCheckForUpdateAsync looks up the service URL under UpdateUrlKey, then sets
 * AvailableVersion, DownloadUrl and UpdateAvailable. DownloadUpdate streams DownloadUrl to a file,
 * so it needs a successful check first; without one DownloadUrl is null, the request fails, and
 * the method returns 0 with LastDownloadException set. The three static flags are shared by every
 * derived checker and instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenriRix;

namespace DalneNex.Connect.Common
{
    /// <summary>
    /// Checks the update service for a newer plug-in and downloads it. The service answers the check with JSON
    /// {"version": "x.y.z", "downloadUrl": "..."}; its URL is the configuration's URL named by UpdateUrlKey.
    /// </summary>
    public abstract class UpdateCheckerBase
    {
        /// <summary>
        /// One client serves every instance and both calls. A timeout raises TaskCanceledException,
        /// which is an OperationCanceledException, so DownloadUpdate records a timeout as a
        /// cancellation.
        /// </summary>
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromMinutes(10) };

        /// <summary>
        /// These flags are static, so one derived checker's results are visible through all the
        /// others.
        /// </summary>
        public static bool UpdateCheckPerformed { get; protected set; }
        public static bool UpdateAvailable { get; protected set; }
        public static bool UpdateDownloadAttempted { get; protected set; }

        /// <summary>
        /// Key of the update service URL in the configuration.
        /// </summary>
        protected abstract string UpdateUrlKey { get; }

        /// <summary>
        /// Version of the installed plug-in.
        /// </summary>
        protected abstract Version CurrentVersion { get; }

        public Version AvailableVersion { get; private set; }
        public string DownloadUrl { get; private set; }
        public string DownloadedFile { get; private set; }

        public bool HasLastDownloadPacketResult { get; private set; }
        public bool DidDownloadStart { get; private set; }
        public bool Success { get; private set; }
        public bool DidLastDownloadEndInException => LastDownloadException != null;
        public bool WasDownloadCancelled { get; private set; }
        public Exception LastDownloadException { get; private set; }
        public double DownloadedPercentage { get; private set; }
        public TimeSpan DownloadDuration { get; private set; }

        /// <summary>
        /// Only the two check flags are reset here; UpdateDownloadAttempted keeps its value.
        /// </summary>
        public virtual void Initialize()
        {
            UpdateCheckPerformed = false;
            UpdateAvailable = false;
        }

        /// <summary>
        /// Asks the service for the latest version; false when the check could not be made.
        /// </summary>
        public async Task<bool> TryCheckForUpdateAsync()
        {
            try
            {
                // The URL is read from the configuration on every call, so a changed configuration
                // applies to the next check.
                string url = ConfigManager.Endpoint.GetUrl(UpdateUrlKey);
                if (string.IsNullOrEmpty(url))
                {
                    ErrorUtils.LogMessage("No update service is configured.");
                    return false;
                }
                // The continuation may resume off the caller's context, so the property
                // assignments below can run on a thread-pool thread.
                var info = JObject.Parse(await http.GetStringAsync(url).ConfigureAwait(false));
                // A missing or malformed "version" throws here, so the catch returns false and
                // every property keeps its previous value.
                AvailableVersion = Version.Parse((string)info["version"]);
                DownloadUrl = (string)info["downloadUrl"];
                // Version comparison counts unset components as lower: a service answering "2.1.0"
                // against an installed 2.1 (Build -1) reports an update.
                UpdateAvailable = AvailableVersion > CurrentVersion && !string.IsNullOrEmpty(DownloadUrl);
                // Set only after a full success, so a failed check leaves the earlier
                // UpdateAvailable untouched.
                UpdateCheckPerformed = true;
                return true;
            }
            catch (Exception ex)
            {
                ErrorUtils.LogMessage($"Update check failed: {ex.Message}", Enums.ConnectErrorLevel.Warning);
                return false;
            }
        }

        /// <summary>
        /// Downloads the update to the temporary folder. 1 when it is downloaded, 0 otherwise.
        /// </summary>
        public int DownloadUpdate()
        {
            // Marked before anything can fail, so it is true even when the download throws at
            // once.
            UpdateDownloadAttempted = true;
            // The per-download results are reset on each call; DownloadedFile keeps its previous
            // path until a later download succeeds.
            HasLastDownloadPacketResult = false;
            DidDownloadStart = false;
            Success = false;
            WasDownloadCancelled = false;
            LastDownloadException = null;
            DownloadedPercentage = 0;
            // Times the whole attempt, including failed ones, because DownloadDuration is set in
            // the finally block.
            var timer = Stopwatch.StartNew();
            try
            {
                // ResponseHeadersRead returns once the headers arrive, so the body is streamed
                // rather than buffered in memory. The call blocks its caller until then.
                using var response = http.GetAsync(DownloadUrl, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();
                // A non-success status throws HttpRequestException and ends in the general catch.
                response.EnsureSuccessStatusCode();
                // The length is null when the server sends none; the percentage then stays 0 until
                // the loop ends.
                long? total = response.Content.Headers.ContentLength;
                // The file name is the last segment of the URL path with the query left out: a
                // path "/files/setup.msi" gives "setup.msi". File.Create overwrites an existing
                // file of that name.
                string file = Path.Combine(ConfigManager.Path.MCCTempPath, Path.GetFileName(new Uri(DownloadUrl).LocalPath));
                ConfigManager.Path.TryEnsureDirectoryPath(ConfigManager.Path.MCCTempPath);
                using (var source = response.Content.ReadAsStream())
                using (var target = File.Create(file))
                {
                    DidDownloadStart = true;
                    // 81920 bytes matches the default buffer size Stream.CopyTo uses.
                    var buffer = new byte[81920];
                    long done = 0;
                    int read;
                    while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        target.Write(buffer, 0, read);
                        done += read;
                        // A lifted comparison with a null total is false. The result is a
                        // fraction, not a percent: 40960 of 81920 bytes gives 0.5.
                        if (total > 0) DownloadedPercentage = (double)done / total.Value;
                    }
                }
                // Set to 1 whether or not the length was known.
                DownloadedPercentage = 1;
                DownloadedFile = file;
                Success = true;
                return 1;
            }
            catch (OperationCanceledException ex)
            {
                WasDownloadCancelled = true;
                LastDownloadException = ex;
                return 0;
            }
            catch (Exception ex)
            {
                LastDownloadException = ex;
                return 0;
            }
            finally
            {
                // The finally block runs on every return path, so a result is flagged after
                // success, cancellation or error alike.
                HasLastDownloadPacketResult = true;
                DownloadDuration = timer.Elapsed;
            }
        }
    }
}
