// Stand-in for the embedded browser (EO.WebBrowser): a view that loads a page over HTTP and raises the page's calls of .NET functions.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using EO.WebEngine;
using Newtonsoft.Json.Linq;

namespace EO.WebBrowser
{
    public static class Runtime
    {
        /// <summary>
        /// Takes the licence key. The stand-in verifies no key: it runs as the engine's evaluation mode does and says so.
        /// </summary>
        public static void AddLicense(string key)
        {
            Console.Error.WriteLine("EO stand-in: licence key not verified (evaluation mode).");
        }
    }

    /// <summary>
    /// A call from the page's script to a .NET function: <c>eoapi.extInvoke("Name", [arg, ...])</c>.
    /// </summary>
    public class JSExtInvokeArgs : EventArgs
    {
        public JSExtInvokeArgs(string functionName, object[] arguments)
        {
            FunctionName = functionName;
            Arguments = arguments ?? new object[0];
        }

        public string FunctionName { get; }
        public object[] Arguments { get; }
        public object ReturnValue { get; set; }
    }

    public delegate void JSExtInvokeHandler(object sender, JSExtInvokeArgs e);

    /// <summary>
    /// The browser view. <see cref="LoadUrl"/> fetches the page and runs the calls its script makes
    /// (<c>eoapi.extInvoke("Name", [args]);</c>, one a line) in order, raising <see cref="JSExtInvoke"/> for each and
    /// keeping each return value in <see cref="ReturnValues"/>, until the page ends or the view is closed.
    /// </summary>
    public class WebView : IDisposable
    {
        private static readonly Regex CallPattern = new Regex(
            @"extInvoke\(\s*(""(?:[^""\\]|\\.)*"")\s*,\s*(\[.*\])\s*\)\s*;?\s*$", RegexOptions.Compiled);

        public WebView() : this(Engine.Default) { }

        public WebView(Engine engine) { Engine = engine ?? Engine.Default; }

        public event JSExtInvokeHandler JSExtInvoke;

        public event EventHandler Closed;

        public Engine Engine { get; }
        public string Url { get; private set; }
        public string PageText { get; private set; }
        public bool IsClosed { get; private set; }
        public List<object> ReturnValues { get; } = new List<object>();

        public void LoadUrl(string url)
        {
            Url = url;
            using (var client = new HttpClient(new HttpClientHandler
            {
                Proxy = Engine.Options.Proxy == null ? null : new System.Net.WebProxy(Engine.Options.Proxy.HostName, Engine.Options.Proxy.Port),
                UseProxy = Engine.Options.Proxy != null
            }))
            {
                PageText = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            LoadHtml(PageText);
        }

        /// <summary> Runs the calls of the given page text. </summary>
        public void LoadHtml(string html)
        {
            PageText = html;
            foreach (var line in html.Split('\n'))
            {
                if (IsClosed)
                    break;
                var match = CallPattern.Match(line.Trim());
                if (!match.Success)
                    continue;
                string name = JToken.Parse(match.Groups[1].Value).Value<string>();
                var args = new JSExtInvokeArgs(name, ToArguments(JArray.Parse(match.Groups[2].Value)));
                JSExtInvoke?.Invoke(this, args);
                ReturnValues.Add(args.ReturnValue);
            }
        }

        private static object[] ToArguments(JArray array)
        {
            var result = new object[array.Count];
            for (int i = 0; i < array.Count; i++)
            {
                var token = array[i];
                switch (token.Type)
                {
                    case JTokenType.String: result[i] = token.Value<string>(); break;
                    case JTokenType.Integer: result[i] = token.Value<long>(); break;
                    case JTokenType.Float: result[i] = token.Value<double>(); break;
                    case JTokenType.Boolean: result[i] = token.Value<bool>(); break;
                    case JTokenType.Null:
                    case JTokenType.Undefined: result[i] = null; break;
                    default: result[i] = token.ToString(Newtonsoft.Json.Formatting.None); break;
                }
            }
            return result;
        }

        public void Close()
        {
            if (IsClosed)
                return;
            IsClosed = true;
            Closed?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose() => Close();
    }
}
