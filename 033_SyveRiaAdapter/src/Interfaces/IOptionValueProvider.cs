namespace SyveRia.Adapter.Interfaces;

/// <summary>
/// Custom option values (no member is called by this adapter).
/// </summary>
public interface IOptionValueProvider
{
}
