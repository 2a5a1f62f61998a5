/*
 * Sealed payload for one manufacturer property value, keyed by long ids, with locale, value and
 * user name.
 */
namespace DalneNex.Common.Messaging
{
    public sealed class ManufacturerPropertyUpsertMessage
    {
        public long PropertyTypeId { get; set; }
        public long ManufacturerId { get; set; }
        public string Locale { get; set; }
        public string Value { get; set; }
        public string Username { get; set; }
    }
}
