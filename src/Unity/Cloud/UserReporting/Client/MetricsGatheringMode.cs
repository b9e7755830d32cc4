namespace Unity.Cloud.UserReporting.Client
{
    // This enum is public due to being exposed in Unity.Cloud.UserReporting.UserReport.
    // Not going to be part of the user visible API in Unity.
    public enum MetricsGatheringMode
    {
        /// <summary>
        /// Start gathering right away.
        /// </summary>
        Automatic,

        /// <summary>
        /// CaptureMetrics() needs to be called.
        /// </summary>
        Manual,

        /// <summary>
        /// No gathering.
        /// </summary>
        Disabled
    }
}
