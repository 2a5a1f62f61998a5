namespace RenroTo.Models
{
    /// <summary>
    /// Encapsulates description for some language.
    /// </summary>
    public class LocalizedDescription
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LocalizedDescription()
        {
        }

        /// <summary>
        /// Language code (short) for EnglishName.
        /// </summary>
        public short LanguageCodeShort { get; set; }

        /// <summary>
        /// Language without localization.
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Description in current language.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Determine if value is different.
        /// </summary>
        public bool IsValueEqual(LocalizedDescription localizedDescription)
        {
            // Only Description is compared, and two null descriptions count as equal. The language
            // and the product-level flag do not affect the result.
            if (localizedDescription == null) return false;
            if (localizedDescription.Description != this.Description) return false;
            return true;
        }

        /// <summary>
        /// Set true if this description is product level description.
        /// </summary>
        public bool IsAtProductLevel { get; set; }
    }
}
