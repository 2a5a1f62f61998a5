namespace BelviLix.Plugins
{
    /// <summary>
    /// The piping kind of a project system.
    /// </summary>
    public enum PipeSystemType
    {
        Unknown,
        Heating,
        Cooling,
        Water,
        Sprinkler,
        Drainage
    }
}
