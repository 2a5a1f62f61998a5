namespace SyveRia.Adapter.Interfaces;

/// <summary>
/// Custom routing cost per room (no member is called by this adapter).
/// </summary>
public interface IRoomCostProvider
{
}
