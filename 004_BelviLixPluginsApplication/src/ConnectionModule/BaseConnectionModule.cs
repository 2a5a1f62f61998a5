namespace BelviLix.Plugins.Application.ConnectionModule
{
    /// <summary>
    /// Base of the manufacturer connection modules: the hooks through which a plug-in hands its own products to the
    /// piping and provision commands.
    /// </summary>
    public abstract class BaseConnectionModule
    {
    }
}
