/*
 * Registers the feedback service and factory with Windsor as singletons, one instance per
 * container.
 */
using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace BelviLix.AutoDesign.Feedback.Module
{
    /// <summary>
    /// Windsor installer for this module: the feedback service and factory as singletons.
    /// </summary>
    public class Installer : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // The namespace test is an exact match, so classes in nested namespaces are skipped.
            // Each class is exposed through interfaces whose names match it, for example
            // FeedbackFactory as IFeedbackFactory.
            container.Register(Classes
                .FromAssembly(Assembly.GetExecutingAssembly())
                .Where(c => c.Namespace == "BelviLix.AutoDesign.Feedback.Services" || c.Namespace == "BelviLix.AutoDesign.Feedback.Factories")
                .WithServiceDefaultInterfaces()
                .LifestyleSingleton());
        }
    }
}
