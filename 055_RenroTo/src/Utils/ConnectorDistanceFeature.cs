/*
 * Exposes a feature switch whose getter always returns true.
 */
namespace RenroTo.Utils;

public static class ConnectorDistanceFeature
{
    public static bool IsEnabled
    {
        get { return true; }
    }
}
