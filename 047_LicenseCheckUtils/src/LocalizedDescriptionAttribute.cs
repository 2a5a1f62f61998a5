/*
 * Supplies enum description text from a resource file instead of a fixed string, looking it up on
 * each read so it follows the current UI culture. Because it derives from DescriptionAttribute,
 * EnumExtensions.GetDescription finds it.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace LicenseCheckUtils
{
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string _resourceKey;
        private readonly ResourceManager _resource;
        
        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
        {
            _resource = new ResourceManager(resourceType);
            _resourceKey = resourceKey;
        }

        public override string Description
        {
            get
            {
                var displayName = _resource.GetString(_resourceKey);
                // A missing or empty resource entry shows as the key in brackets, for example
                // "[ProductName]".
                return string.IsNullOrEmpty(displayName) ? string.Format("[{0}]", _resourceKey) : displayName;
            }
        }
    }
}
