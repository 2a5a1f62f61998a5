using System;
using System.IO;
using System.Threading.Tasks;
using BelviLix.AutoDesign.API;

namespace AutoDesignRouteFile
{
    /// <summary>
    /// Usage: AutoDesignRouteFile &lt;request.json&gt; &lt;app public key&gt; &lt;app private key&gt;
    /// (the key pair an integrating application was given; the application id is "UnitTest" here).
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: AutoDesignRouteFile <request.json> <app public key> <app private key>");
                return 2;
            }

            Module.InitializeRoutingService(new ModuleInitArgs("UnitTest", new Version(1, 0), args[1], args[2]));
            Console.WriteLine(await new RoutingService().RouteAsync(File.ReadAllText(args[0])));
            return 0;
        }
    }
}
