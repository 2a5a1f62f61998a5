namespace BelviLix.Plugins.Models
{
    /// <summary>
    /// How products are inserted: with or without the actuator, and the mark written on the inserted parts.
    /// </summary>
    public class InsertProductsViewConfig
    {
        public bool InsertActuator { get; set; } = true;

        public string Mark { get; set; }
    }
}
