// Stand-in for the native product-database engine MagiQpdSrv (x64 build; cannot be had): its attribute-name lookup.
// The attribute table itself belongs to the product models, which register it here when they load.
using System;

namespace MagiQpdSrv_x64_VS22
{
    public static class eaid
    {
        /// <summary> The lookup from attribute id to attribute name that GetMCName answers with. </summary>
        public static Func<short, string> NameLookup { get; set; }

        public static string GetMCName(short key) => NameLookup?.Invoke(key);
    }
}
