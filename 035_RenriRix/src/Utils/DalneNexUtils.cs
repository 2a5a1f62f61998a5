using System;
using MagiQpdSrv;
using RenriRix.Enums;

namespace RenriRix.Utils
{
    public static class DalneNexUtils
    {
        /// <summary>
        /// The product page of a product of the product database: the configured permalink address with the product's
        /// part class, family and size ids, application and language.
        /// </summary>
        public static string GetPermalink(partClassId partClass, string familyQpdId, string variantQpdId, string application, string language)
        {
            string baseUrl = ConfigManager.Endpoint.GetUrl(DalneNexUrl.DalneNexPermalink);
            if (string.IsNullOrEmpty(baseUrl))
                throw new InvalidOperationException("No permalink address is configured.");
            return $"{baseUrl}?pcid={(int)partClass}&family={Uri.EscapeDataString(familyQpdId ?? "")}" +
                   $"&variant={Uri.EscapeDataString(variantQpdId ?? "")}&application={Uri.EscapeDataString(application ?? "")}" +
                   $"&language={Uri.EscapeDataString(language ?? "")}";
        }
    }
}
