/*
 * Resource flow directions, with Undefined as the zero default, then Source and Sink.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    }
}
