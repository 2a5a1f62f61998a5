namespace BelviLix.Plugins.Models.Shunt
{
    /// <summary>
    /// One line of a product's technical data: item, value and, for a part list, the count.
    /// </summary>
    public class ProductInfoItem
    {
        public string Count { get; set; }

        public string Item { get; set; }

        public string Value { get; set; }
    }
}
