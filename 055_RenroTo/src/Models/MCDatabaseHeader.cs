namespace RenroTo.Models
{
    /// <summary>
    /// Encapsulates set of common attributes for software database.
    /// </summary>
    public class MCDatabaseHeader
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public MCDatabaseHeader()
        {
            // The constructor relies on Clear so that new headers start with empty strings rather
            // than null.
            Clear();
        }

        /// <summary>
        /// Manufacturer.
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Short name for manufacturer.
        /// </summary>
        public string ManufacturerABBR { get; set; }

        /// <summary>
        /// Database password.
        /// </summary>
        public string DatabasePassword { get; set; }

        /// <summary>
        /// Weblink for manufacturer.
        /// </summary>
        public string Weblink { get; set; }

        /// <summary>
        /// Current version of database, also version of software database.
        /// </summary>
        public string VersionID { get; set; }

        /// <summary>
        /// Date and time in UTC.
        /// </summary>
        public string VersionIDFromDatabase { get; set; }

        public string ProductInfo { get; set; }

        /// <summary>
        /// Clears all properties in header.
        /// </summary>
        public void Clear()
        {
            // Clear does not reset VersionID, VersionIDFromDatabase or ProductInfo, so those keep
            // their earlier values, or null on a new header.
            Manufacturer = string.Empty;
            ManufacturerABBR = string.Empty;
            DatabasePassword = string.Empty;
            Weblink = string.Empty;
        }
    }
}
