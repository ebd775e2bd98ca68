/*
 * Turns an EgmOutput name into display text by dropping "SR_" and turning underscores into spaces.
 */
namespace UltraHybridTestAndConfigurationLib.Peripherals;

public static class EgmOutputUtils
{
    public static string ToFriendlyName(this EgmOutput id)
    {
        return id.ToString().Replace("SR_", "").Replace('_', ' ');
    }
}
