// Stand-in for the cloud bug reporting's engine entry point: holds the current client.
using Unity.Cloud.UserReporting.Client;

namespace Unity.Cloud.UserReporting.Plugin
{
	public static class UnityUserReporting
	{
		/// <summary>
		/// The client made by the last Configure call; null before it.
		/// </summary>
		public static UserReportingClient CurrentClient { get; private set; }

		public static void Configure(UserReportingClientConfiguration configuration)
		{
			UnityUserReporting.CurrentClient = new UserReportingClient(configuration);
		}
	}
}
