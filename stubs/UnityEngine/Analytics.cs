// Stand-in for Unity's engine: the Analytics service switches (UnityEngine.Analytics).
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Plain flags here; Unity's setters also switch the analytics service.
        /// </summary>
        public static bool initializeOnStartup { get; set; } = true;
        public static bool enabled { get; set; } = true;
        public static bool deviceStatsEnabled { get; set; } = true;

        internal static void ResetState()
        {
            initializeOnStartup = enabled = deviceStatsEnabled = true;
            PerformanceReporting.enabled = true;
        }
    }

    public static class PerformanceReporting
    {
        public static bool enabled { get; set; } = true;
    }
}
