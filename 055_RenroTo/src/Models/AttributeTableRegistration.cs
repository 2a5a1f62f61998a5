using System.Runtime.CompilerServices;

namespace RenroTo.Models
{
    /// <summary>
    /// Hands the attribute table of the models to the product-database engine, whose attribute-name lookup
    /// (MagiQpdSrv_x64_VS22.eaid) answers from it.
    /// </summary>
    internal static class AttributeTableRegistration
    {
        [ModuleInitializer]
        internal static void Register()
        {
            MagiQpdSrv_x64_VS22.eaid.NameLookup = eaid.GetMCName;
        }
    }
}
