/*
 * Holds a resource key and resource type so EnumExtensions.GetToolTip can fetch localized tooltip
 * text for an enum member. Each read of ToolTip queries the resource manager again, and a missing
 * or empty entry yields the key in brackets, such as "[Key]".
 */
using System;
using System.Resources;

namespace LicenseCheckUtils
{
    public class LocalizedToolTipAttribute : Attribute
    {
        private readonly string _resourceKey;
        private readonly ResourceManager _resource;

        public LocalizedToolTipAttribute(string resourceKey, Type resourceType)
        {
            _resource = new ResourceManager(resourceType);
            _resourceKey = resourceKey;
        }

        public string ToolTip
        {
            get
            {
                var displayName = _resource.GetString(_resourceKey);
                return string.IsNullOrEmpty(displayName) ? string.Format("[{0}]", _resourceKey) : displayName;
            }
        }
    }
}
