// Replacement for the product cloud (it cannot be had): serves the configuration, product pages and product data of one folder over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ProductCloud
{
    /// <summary>
    /// The folder:
    /// <list type="bullet">
    /// <item><c>config.json</c> - the controller's configuration, served at <c>GET /config</c> (the config URL).</item>
    /// <item><c>pages/NAME</c> - product pages, <c>GET /pages/NAME</c>; a page's script calls the host's functions with
    /// <c>eoapi.extInvoke("Name", [args]);</c> lines.</item>
    /// <item><c>products/REF/product.json</c> - metadata of the product (or variant) with reference GUID REF, answered by
    /// <c>POST /api/products</c> (body <c>{"ProductReferenceGuids": [...]}</c>); the other files of <c>products/REF/</c>
    /// are its data: <c>GET /api/connect/attachment/REF/PLATFORM</c> gives them as one ZIP, <c>GET /api/qpd/REF</c> its
    /// .qpd file.</item>
    /// <item><c>attachments/MANUFACTURER/ATTACHMENT</c> - <c>GET /api/attachment/MANUFACTURER/ATTACHMENT</c>.</item>
    /// </list>
    /// In config.json and the pages the text <c>{base}</c> stands for the server's address (e.g. http://127.0.0.1:8788/).
    /// </summary>
    public sealed class ProductCloudServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string root;

        /// <summary> Starts serving the folder on 127.0.0.1 at the given port (0: a free one). </summary>
        public ProductCloudServer(string folder, int port = 0)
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

        public string ConfigUrl => BaseAddress + "config";

        /// <summary> Every request: method and path with its answer's status. </summary>
        public List<string> Requests { get; } = new List<string>();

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
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).Trim('/');
            string[] parts = path.Split('/');
            int status = 404;
            using (var response = context.Response)
            {
                try
                {
                    byte[] body = null;
                    string type = "application/octet-stream";
                    string method = context.Request.HttpMethod;
                    if (method == "GET" && path == "config")
                    {
                        body = Text(ReadWithBase("config.json"));
                        type = "application/json";
                    }
                    else if (method == "GET" && parts.Length == 2 && parts[0] == "pages")
                    {
                        body = Text(ReadWithBase(Path.Combine("pages", parts[1])));
                        type = "text/html";
                    }
                    else if (method == "POST" && path == "api/products")
                    {
                        body = Text(Products(new StreamReader(context.Request.InputStream).ReadToEnd()));
                        type = "application/json";
                    }
                    else if (method == "GET" && parts.Length == 3 && parts[0] == "api" && parts[1] == "qpd")
                    {
                        body = DataFiles(parts[2]).Where(f => f.EndsWith(".qpd", StringComparison.OrdinalIgnoreCase)).Select(File.ReadAllBytes).FirstOrDefault();
                    }
                    else if (method == "GET" && parts.Length == 4 && parts[0] == "api" && parts[1] == "attachment")
                    {
                        body = ReadBytes(Path.Combine("attachments", parts[2], parts[3]));
                    }
                    else if (method == "GET" && parts.Length == 5 && parts[0] == "api" && parts[1] == "connect" && parts[2] == "attachment")
                    {
                        body = Zip(parts[3]);
                        type = "application/zip";
                    }

                    if (body != null)
                    {
                        status = 200;
                        response.ContentType = type;
                        response.ContentLength64 = body.Length;
                        response.OutputStream.Write(body, 0, body.Length);
                    }
                    else
                    {
                        response.StatusCode = status;
                    }
                }
                catch (Exception ex)
                {
                    status = 500;
                    response.StatusCode = status;
                    Log?.Invoke(ex.ToString());
                }
                string line = $"{context.Request.HttpMethod} /{path} {status}";
                lock (Requests)
                    Requests.Add(line);
                Log?.Invoke(line);
            }
        }

        private static byte[] Text(string text) => text == null ? null : Encoding.UTF8.GetBytes(text);

        /// <summary> A file of the folder (never outside it), or null. </summary>
        private string FilePath(string relative)
        {
            string file = Path.GetFullPath(Path.Combine(root, relative));
            return file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file) ? file : null;
        }

        private byte[] ReadBytes(string relative)
        {
            string file = FilePath(relative);
            return file == null ? null : File.ReadAllBytes(file);
        }

        private string ReadWithBase(string relative)
        {
            string file = FilePath(relative);
            return file == null ? null : File.ReadAllText(file).Replace("{base}", BaseAddress);
        }

        private IEnumerable<string> DataFiles(string reference)
        {
            string dir = Path.GetFullPath(Path.Combine(root, "products", reference));
            if (!dir.StartsWith(root + Path.DirectorySeparatorChar) || !Directory.Exists(dir))
                return Enumerable.Empty<string>();
            return Directory.GetFiles(dir).Where(f => !Path.GetFileName(f).Equals("product.json", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f);
        }

        private byte[] Zip(string reference)
        {
            var files = DataFiles(reference).ToList();
            if (files.Count == 0)
                return null;
            using (var stream = new MemoryStream())
            {
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (var file in files)
                        archive.CreateEntryFromFile(file, Path.GetFileName(file));
                }
                return stream.ToArray();
            }
        }

        /// <summary> The metadata of the asked references that the folder has: <c>{"Total": n, "Products": [...]}</c>. </summary>
        private string Products(string requestBody)
        {
            var request = JObject.Parse(string.IsNullOrWhiteSpace(requestBody) ? "{}" : requestBody);
            var references = request["ProductReferenceGuids"]?.Values<string>().ToList() ?? new List<string>();
            int from = request["From"]?.Value<int>() ?? 0;
            var products = new JArray();
            foreach (var reference in references.Skip(from))
            {
                string file = FilePath(Path.Combine("products", reference, "product.json"));
                if (file == null)
                    continue;
                var product = JObject.Parse(File.ReadAllText(file));
                product["ReferenceGuid"] ??= reference;
                products.Add(product);
            }
            return JsonConvert.SerializeObject(new JObject { ["Total"] = products.Count, ["Products"] = products });
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }

    public static class Program
    {
        /// <summary> ProductCloud FOLDER [PORT]: serves the folder until Enter is pressed (or the process ends). </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !Directory.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: ProductCloud FOLDER [PORT, default 8788]");
                return 2;
            }
            int port = args.Length > 1 ? int.Parse(args[1]) : 8788;
            using (var server = new ProductCloudServer(args[0], port))
            {
                Console.WriteLine($"Product cloud replacement at {server.BaseAddress} (config URL {server.ConfigUrl})");
                if (Console.IsInputRedirected)
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
                else
                    Console.ReadLine();
            }
            return 0;
        }
    }
}
