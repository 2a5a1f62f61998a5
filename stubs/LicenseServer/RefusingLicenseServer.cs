// Stand-in for the licence server (cannot be had): a SOAP endpoint on 127.0.0.1 that refuses every request with a SOAP fault.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace LicenseServer
{
    public class RefusingLicenseServer : IDisposable
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly HttpListener listener = new HttpListener();

        public int Port { get; private set; }

        /// <summary>Base address, e.g. http://127.0.0.1:PORT/ ; a proxy's Url is this plus its service path.</summary>
        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        /// <summary>Starts listening on 127.0.0.1; port 0 chooses a free port.</summary>
        public void Start(int port)
        {
            Port = port != 0 ? port : FreePort();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "RefusingLicenseServer" }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                Refuse(context);
            }
        }

        private static void Refuse(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string operation = RequestElement(context.Request);
            string code = operation != null ? "soap:Client" : "soap:Server";
            string text = operation != null
                ? "Licence server refuses " + operation + " at " + path
                : "Licence server refuses a request that is no SOAP envelope at " + path;
            Console.WriteLine("{0} {1} -> {2}", context.Request.HttpMethod, path, text);

            string fault = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"" + SoapNamespace + "\"><soap:Body><soap:Fault>"
                + "<faultcode>" + code + "</faultcode><faultstring>" + SecurityElement.Escape(text) + "</faultstring><detail />"
                + "</soap:Fault></soap:Body></soap:Envelope>";
            byte[] body = Encoding.UTF8.GetBytes(fault);
            var response = context.Response;
            response.StatusCode = 500;
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>Name of the first element in the SOAP body (the request), or null when the request holds no SOAP envelope.</summary>
        private static string RequestElement(HttpListenerRequest request)
        {
            try
            {
                using (var reader = XmlReader.Create(new StreamReader(request.InputStream, Encoding.UTF8)))
                {
                    if (reader.MoveToContent() != XmlNodeType.Element || reader.LocalName != "Envelope" || reader.NamespaceURI != SoapNamespace)
                        return null;
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Body" && reader.NamespaceURI == SoapNamespace)
                        {
                            reader.Read();
                            return reader.MoveToContent() == XmlNodeType.Element ? reader.LocalName : null;
                        }
                    }
                }
            }
            catch (XmlException)
            {
            }
            return null;
        }
    }
}
