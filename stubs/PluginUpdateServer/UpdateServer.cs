// Replacement for the plug-in update and news servers (they cannot be had): serves the files of one folder over HTTP on
// 127.0.0.1 - the plug-in lists (<platform>/<issue>/plugins.xml), the packages they name, and the news feed (news.rss).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace PluginUpdateServer
{
    public sealed class UpdateServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string root;

        /// <summary>
        /// Starts serving the folder on 127.0.0.1 at the given port (0: a free one).
        /// </summary>
        public UpdateServer(string folder, int port = 0)
        {
            root = Path.GetFullPath(folder);
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseAddress = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(BaseAddress);
            listener.Start();
            Task.Run(Serve);
        }

        public string BaseAddress { get; }

        public Action<string> Log { get; set; } = Console.WriteLine;

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
            var file = Path.GetFullPath(Path.Combine(root, relative));
            using (var response = context.Response)
            {
                if (context.Request.HttpMethod != "GET" || !file.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(file))
                {
                    response.StatusCode = 404;
                    Log?.Invoke($"{context.Request.HttpMethod} /{relative} 404");
                    return;
                }
                response.ContentType = Path.GetExtension(file) switch
                {
                    ".xml" => "application/xml",
                    ".rss" => "application/rss+xml",
                    ".zip" => "application/zip",
                    _ => "application/octet-stream"
                };
                response.ContentLength64 = new FileInfo(file).Length;
                using (var input = File.OpenRead(file))
                {
                    input.CopyTo(response.OutputStream);
                }
                Log?.Invoke($"GET /{relative} 200 {response.ContentLength64}");
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public static class Program
    {
        /// <summary>
        /// PluginUpdateServer &lt;folder&gt; [port]: serves the folder until Enter is pressed or the input ends.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !Directory.Exists(args[0]))
            {
                Console.WriteLine("usage: PluginUpdateServer <folder> [port]");
                return 2;
            }
            using (var server = new UpdateServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8787))
            {
                Console.WriteLine($"Serving {Path.GetFullPath(args[0])} at {server.BaseAddress}");
                if (Console.ReadLine() == null)
                {
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
                }
            }
            return 0;
        }
    }
}
