/*
 * Holds the application's display name and its version string as compile-time constants.
 */
namespace UltraHybridUtility
{
    static class Constants
    {
        public const string ApplicationName = "Ultra Hybrid Utility";
        public const string Version = "1.0G";        
    }
}
