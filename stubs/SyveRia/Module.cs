// Stand-in for the legacy SyveRia routing engine (not in the repo): its module container, installer and stopwatch interceptor.
using Castle.Core;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace SyveRia
{
    /// <summary>The container the engine resolves its services from (set by the installing module).</summary>
    public static class SyveRiaModule
    {
        public static IWindsorContainer Container { get; set; }
    }
}

namespace SyveRia.Utils
{
    /// <summary>Measures each intercepted call and writes its duration to the trace.</summary>
    public class StopWatchInterceptor : IInterceptor
    {
        public void Intercept(IInvocation invocation)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                invocation.Proceed();
            }
            finally
            {
                System.Diagnostics.Trace.WriteLine($"{invocation.TargetType?.Name}.{invocation.Method.Name}: {watch.ElapsedMilliseconds} ms");
            }
        }
    }

    /// <summary>Installs the engine's services (Interfaces -> Services of this assembly), with the stopwatch when asked.</summary>
    public class ModuleInsteller : IWindsorInstaller
    {
        private readonly bool _stopWatch;

        public ModuleInsteller(bool stopWatch)
        {
            _stopWatch = stopWatch;
        }

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(Component.For<StopWatchInterceptor>().LifestyleTransient());
            var services = Classes.FromAssembly(typeof(ModuleInsteller).Assembly)
                .Where(c => c.Namespace == "SyveRia.Services")
                .WithServiceDefaultInterfaces()
                .LifestyleTransient();
            if (_stopWatch)
            {
                services = services.Configure(c => { _ = c.Interceptors(InterceptorReference.ForType<StopWatchInterceptor>()).Anywhere; });
            }
            container.Register(services);
        }
    }
}
