using System;
using System.IO;
using System.Net.Http;

namespace BelviLix.PluginManager.PluginManagerLib
{
    public interface IDownloadProgressListener
    {
        void CurrentProgressStatus(long progressBarValue);
    }

    /// <summary>
    /// A plug-in package as the update server lists it.
    /// </summary>
    public class PluginLocalizInstallPack
    {
        public string PluginName { get; set; }
        public string FileName { get; set; }
        public string URL { get; set; }
        public long FileSize { get; set; }
        public string Version { get; set; }
        public string Language { get; set; }
    }

    /// <summary>
    /// Downloads a plug-in package over HTTP, reporting the bytes received to the progress listener.
    /// </summary>
    public class Downloader
    {
        public IDownloadProgressListener ProgressListener { get; set; }

        public string LastError { get; set; } = string.Empty;

        /// <summary>
        /// Saves the package as &lt;path&gt;/&lt;FileName&gt;, replacing an older copy unless keepExisting is set. False with
        /// LastError set when the download fails.
        /// </summary>
        public bool Download(PluginLocalizInstallPack pack, string path, bool keepExisting)
        {
            var target = Path.Combine(path, pack.FileName);
            if (keepExisting && File.Exists(target))
            {
                return true;
            }

            try
            {
                Directory.CreateDirectory(path);
                using (var client = new HttpClient())
                using (var response = client.GetAsync(pack.URL, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
                {
                    response.EnsureSuccessStatusCode();
                    using (var input = response.Content.ReadAsStream())
                    using (var output = File.Create(target))
                    {
                        var buffer = new byte[81920];
                        long total = 0;
                        int read;
                        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            total += read;
                            ProgressListener?.CurrentProgressStatus(total);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                LastError = e.Message;
                return false;
            }
        }
    }
}
