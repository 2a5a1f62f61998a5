namespace RenriRix.Data.Items
{
    /// <summary>
    /// Activity of a product selection session.
    /// </summary>
    public enum ActivityCode
    {
        None,
        Browse,
        Insert,
        MultiInsert,
        Cancel
    }
}
