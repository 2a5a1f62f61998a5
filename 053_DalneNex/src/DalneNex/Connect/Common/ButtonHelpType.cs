namespace DalneNex.Connect.Common
{
    /// <summary>
    /// Kind of help a button points to.
    /// </summary>
    public enum ButtonHelpType
    {
        None = 0,
        Url,
        File
    }
}
