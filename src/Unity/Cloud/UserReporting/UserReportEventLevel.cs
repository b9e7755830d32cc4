namespace Unity.Cloud.UserReporting
{
    /// <summary>
    /// Severity of a user report event, in rising order.
    /// </summary>
    public enum UserReportEventLevel
    {
        /// <summary>
		/// Notes that the error or warning may have originated.
		/// </summary>
		Info,
        /// <summary>
        /// Notes that the message is about a successful event.
        /// </summary>
        Success,
        /// <summary>
        /// Warning messages that alert the user on a potential configuration problem.
        /// </summary>
        Warning,
        /// <summary>
        /// The Error messages that note the end of the process.
        /// </summary>
        Error
    }
}
