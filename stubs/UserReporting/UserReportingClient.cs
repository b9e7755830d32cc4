// Stand-in for the cloud bug reporting client: reports are created locally; sending answers that no service is reachable.
using System;

namespace Unity.Cloud.UserReporting.Client
{
	public class UserReportingClientConfiguration
	{
		public UserReportingClientConfiguration(int maximumEventCount, int maximumMeasureCount, int framesPerMeasure, int maximumScreenshotCount)
		{
			this.MaximumEventCount = maximumEventCount;
			this.MaximumMeasureCount = maximumMeasureCount;
			this.FramesPerMeasure = framesPerMeasure;
			this.MaximumScreenshotCount = maximumScreenshotCount;
		}

		public int MaximumEventCount { get; }

		public int MaximumMeasureCount { get; }

		public int FramesPerMeasure { get; }

		public int MaximumScreenshotCount { get; }
	}

	public class UserReportingClient
	{
		public UserReportingClient(UserReportingClientConfiguration configuration)
		{
			this.Configuration = configuration;
		}

		public UserReportingClientConfiguration Configuration { get; }

		// The answers to the sends, given at the next Update: the service answers later, not inside the send.
		private Action answers;

		/// <summary>
		/// Nothing is gathered per frame; the answers waiting are given.
		/// </summary>
		public void Update()
		{
			Action due = this.answers;
			this.answers = null;
			due?.Invoke();
		}

		public void UpdateOnEndOfFrame()
		{
		}

		/// <summary>
		/// Hands an empty report (no screenshots, no metadata) to the callback at once.
		/// </summary>
		public void CreateUserReport(Action<UserReport> callback)
		{
			callback?.Invoke(new UserReport());
		}

		/// <summary>
		/// Nothing is rendered, so no screenshot is taken and the callback is not called.
		/// </summary>
		public void TakeScreenshot(int maximumWidth, int maximumHeight, Action<UserReportScreenshot> callback)
		{
		}

		/// <summary>
		/// No service is reachable: the callback is told, at the next Update, that sending failed.
		/// </summary>
		public void SendUserReport(UserReport userReport, Action<bool, UserReport> callback)
		{
			this.SendUserReport(userReport, null, callback);
		}

		public void SendUserReport(UserReport userReport, Action<float, float> progressCallback, Action<bool, UserReport> callback)
		{
			this.answers += () => callback?.Invoke(false, userReport);
		}
	}
}
