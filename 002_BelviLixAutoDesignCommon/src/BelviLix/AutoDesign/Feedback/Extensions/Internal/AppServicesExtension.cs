/*
 * Exposes one shared module info object on any IAppServices: the factory runs once, on the first
 * GetModuleInfo call, and the receiver itself is never used.
 */
using BelviLix.AutoDesign.Common.Factories.Internal;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using System;

namespace BelviLix.AutoDesign.Feedback.Extensions.Internal
{
	internal static class AppServicesExtension
	{
		public static IModuleInfo GetModuleInfo(this IAppServices services) => _ModuleInfo.Value;
		private static Lazy<IModuleInfo> _ModuleInfo = new Lazy<IModuleInfo>(() => ModuleInfoFactory.Create());
	}
}
