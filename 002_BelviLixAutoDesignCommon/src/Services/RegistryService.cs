using System;
using Microsoft.Win32;
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.Common.Services
{
    /// <summary>
    /// The BelviLix user id in the current user's Windows registry; created on first read when
    /// missing. There is no registry on other systems: the id is null there.
    /// </summary>
    public class RegistryService : IRegistryService
    {
        private const string KeyPath = @"Software\BelviLix\AutoDesign";
        private const string UserIdValue = "UserId";

        private string userId;

        public string UserId
        {
            get
            {
                if (userId == null && OperatingSystem.IsWindows())
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
                    {
                        userId = key.GetValue(UserIdValue) as string;
                        if (string.IsNullOrEmpty(userId))
                        {
                            userId = Guid.NewGuid().ToString("D");
                            key.SetValue(UserIdValue, userId);
                        }
                    }
                }
                return userId;
            }
        }
    }
}
