namespace DalneNex.Connect.Common.Enums
{
    /// <summary>
    /// Sizes a button image is kept in: as loaded, 16x16, 32x32 and the tooltip banner width.
    /// </summary>
    public enum RibbonImageSize
    {
        Unknown = 0,
        Small_16x16,
        Normal_32x32,
        TooltipBanner
    }
}
