namespace RenroTo.Models
{
    /// <summary>
    /// Encapsulates webidr per market area.
    /// </summary>
    public class MarketAreaWebLink
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public MarketAreaWebLink()
        {
        }

        /// <summary>
        /// Exports short representation of webidr, aid id.
        /// </summary>
        public short MarketAreaWeblinkShort { get; set; }

        /// <summary>
        /// Exports string representation of webidr, aid name.
        /// </summary>
        public string MarketAreaWeblinkString { get; set; }

        /// <summary>
        /// Exports MacrketAreaCode in short form, integer.
        /// </summary>
        public short MarketAreaCodeShort { get; set; }

        /// <summary>
        /// Exports MacrketAreaCodeString URL.
        /// </summary>
        public string MarketAreaCodeString { get; set; }

        /// <summary>
        /// Exports MarketArea in use.
        /// </summary>
        public bool MarketAreaInUse { get; set; }

        /// <summary>
        /// Exports market area country in long format.
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// Exports market area two letter Abreviation.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Exports market area URL.
        /// </summary>
        public string WebLink { get; set; }

        /// <summary>
        /// Determine if value is different.
        /// </summary>
        public bool IsValueEqual(MarketAreaWebLink marketAreaWebLink)
        {
            // Equality covers Code, WebLink and MarketAreaInUse only. The short IDs, the AID name
            // strings and Country are ignored, so two links that differ only in those fields count
            // as equal.
            if (marketAreaWebLink == null) return false;
            if (marketAreaWebLink.Code != this.Code) return false;
            if (marketAreaWebLink.WebLink != this.WebLink) return false;
            if (marketAreaWebLink.MarketAreaInUse != this.MarketAreaInUse) return false;
            return true;
        }
    }
}
