namespace RenroTo.Models
{
    /// <summary>
    /// A market area (country) with the attribute ids that hold its product code, description and web link.
    /// </summary>
    public class Localization
    {
        public string CountryCode { get; set; }

        public string CultureName { get; set; }

        public short ProductCodeAttributeId { get; set; }

        public short DescriptionAttributeId { get; set; }

        public short WebLinkAttributeId { get; set; }
    }
}
