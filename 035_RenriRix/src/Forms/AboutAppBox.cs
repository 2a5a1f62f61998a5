using RenriRix.Data;

namespace RenriRix.Forms
{
    /// <summary>
    /// The about box of the application; Info holds its texts.
    /// </summary>
    public static class AboutAppBox
    {
        public static AboutAppInfo Info { get; set; }
    }
}
