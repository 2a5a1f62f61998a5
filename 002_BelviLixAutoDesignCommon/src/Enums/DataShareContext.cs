namespace BelviLix.AutoDesign.Common.Enums
{
    /// <summary>
    /// Kind of data that is shared between processes through a data share id.
    /// </summary>
    public enum DataShareContext
    {
        None = 0,
        ServiceApp
    }
}
