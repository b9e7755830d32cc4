namespace Unity.Cloud.Authorization
{
    /// <summary>
    /// Gaps of ten between values leave room for intermediate levels.
    /// </summary>
    public enum LicenseLevel
    {
        /// <summary>
        /// No license. Typically received if the user is logged in with the anonymous username/password.
        /// </summary>
        None = 0,
        /// <summary>
        /// LicenseLevel.Personal applies to both Unity Personal and Unity iOS/Android
        /// </summary>
        Personal = 10,
        /// <summary>
        /// LicenseLevel.Plus applies to just Unity Plus.
        /// </summary>
        Plus = 20,
        /// <summary>
        /// License.Pro applies to Unity Pro, and Unity Enterprise.
        /// </summary>
        Pro = 30
    }
}
