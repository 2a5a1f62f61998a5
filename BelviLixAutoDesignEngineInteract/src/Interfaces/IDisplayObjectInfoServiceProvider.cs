namespace BelviLix.AutoDesign.Engine.Interact.Interfaces
{
    /// <summary>
    /// A domain that can describe its environments for drawing.
    /// </summary>
    public interface IDisplayObjectInfoServiceProvider
    {
        IDisplayObjectInfoService GetDisplayObjectInfoService();
    }
}
