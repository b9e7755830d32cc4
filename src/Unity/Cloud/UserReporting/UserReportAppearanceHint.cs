/*
 * Four appearance hints: Normal is the default 0, then Landscape, Portrait and Large.
 */
namespace Unity.Cloud.UserReporting
{
    public enum UserReportAppearanceHint
    {
        Normal,
        Landscape,
        Portrait,
        Large
    }
}
