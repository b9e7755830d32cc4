/*
 * Error severity levels, with Undefined first so that it is the zero default.
 */
namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
		Warning,
		Error,
		Critical,
    }
}
