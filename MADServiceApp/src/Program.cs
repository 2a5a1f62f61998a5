using System;
using System.Linq;
using System.Net;
using BelviLix.AutoDesign.ServiceApp.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace BelviLix.AutoDesign.ServiceApp
{
    /// <summary>
    /// The local routing service: a gRPC server (HTTP/2, no TLS) on 127.0.0.1 only. The port comes from the argument
    /// --port or the setting "port" (appsettings.json, environment); 0 or none takes a free port. When it listens it
    /// writes "MAD ServiceApp listening on http://127.0.0.1:&lt;port&gt;", which the launcher reads.
    /// </summary>
    public static class Program
    {
        public const string ListeningLinePrefix = "MAD ServiceApp listening on ";

        public static void Main(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            int port = builder.Configuration.GetValue("port", 0);

            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port, listen => listen.Protocols = HttpProtocols.Http2));
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddGrpc();
            builder.Services.AddSingleton(RoutingHost.CreateRouter());
            builder.Services.AddSingleton<SessionService>();

            WebApplication app = builder.Build();
            app.MapGrpcService<MADGRPCService>();
            app.Start();

            string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            Console.WriteLine(ListeningLinePrefix + address);

            app.WaitForShutdown();
        }
    }
}
