/*
 * Checks MCContainer's lifetimes and registration rules. A transient registration is built anew on
 * each Resolve, a singleton is built once and shared, and constructor parameters are filled from
 * other registrations. The second test covers a supplied singleton instance and refusal of a
 * repeated key, whichever lifetime the repeat asks for.
 */
using Framework;
using Xunit;

namespace Framework.Tests
{
    public class MCContainerTests
    {
        public interface IClock { }
        public class Clock : IClock { }
        public interface ILog { }
        public class Log : ILog { }
        public interface IService { IClock Clock { get; } ILog Log { get; } }
        /// <summary>
        /// Service's only constructor needs both IClock and ILog, so resolving IService requires
        /// the container to resolve both.
        /// </summary>
        public class Service : IService
        {
            public Service(IClock clock, ILog log) { Clock = clock; Log = log; }
            public IClock Clock { get; }
            public ILog Log { get; }
        }
        public class Counter { }

        [Fact]
        public void Resolve_BuildsTransientsAnewAndSingletonsOnce_WithConstructorDependencies()
        {
            var container = new MCContainer();
            container.RegisterSingleton<IClock, Clock>();
            container.RegisterTransient<ILog, Log>();
            container.RegisterTransient<IService, Service>();
            // A concrete type can also be registered as its own key.
            container.RegisterSingleton<Counter, Counter>();

            var first = container.Resolve<IService>();
            var second = container.Resolve<IService>();

            Assert.IsType<Service>(first);
            Assert.NotSame(first, second);
            Assert.NotSame(first.Log, second.Log);
            // Two transient Services share the one singleton Clock, which is the same object a
            // direct Resolve<IClock> returns.
            Assert.Same(first.Clock, second.Clock);
            Assert.Same(first.Clock, container.Resolve<IClock>());
            Assert.Same(container.Resolve<Counter>(), container.Resolve<Counter>());
        }

        [Fact]
        public void RegisterSingleton_WithInstance_ResolvesThatInstance_AndRepeatsAreRefused()
        {
            var container = new MCContainer();
            var clock = new Clock();
            container.RegisterSingleton<IClock, Clock>(clock);

            Assert.Same(clock, container.Resolve<IClock>());
            // IClock is already registered, so a second registration is refused even with a
            // different lifetime, and the same holds for ILog.
            Assert.Throws<RegistarationException>(() => container.RegisterTransient<IClock, Clock>());
            container.RegisterTransient<ILog, Log>();
            Assert.Throws<RegistarationException>(() => container.RegisterSingleton<ILog, Log>());
        }
    }
}
