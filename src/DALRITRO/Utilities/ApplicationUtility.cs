using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// The platform the game runs on, in the game's own Platform values, and quitting.
	/// </summary>
	public static class ApplicationUtility
	{
		public static Platform platform
		{
			get
			{
				switch (Application.platform)
				{
					case RuntimePlatform.WindowsPlayer:
					case RuntimePlatform.WindowsEditor:
						return Platform.Windows;
					case RuntimePlatform.OSXPlayer:
					case RuntimePlatform.OSXEditor:
						return Platform.OSX;
					case RuntimePlatform.LinuxPlayer:
					case RuntimePlatform.LinuxEditor:
						return Platform.Linux;
					case RuntimePlatform.IPhonePlayer:
						return Platform.iOS;
					case RuntimePlatform.Android:
						return Platform.Android;
					default:
						return Platform.Unsupported;
				}
			}
		}

		public static bool isMobile
		{
			get
			{
				Platform current = platform;
				return current == Platform.iOS || current == Platform.Android;
			}
		}

		public static bool isDesktop
		{
			get
			{
				Platform current = platform;
				return current == Platform.Windows || current == Platform.OSX || current == Platform.Linux;
			}
		}

		public static void Quit()
		{
			Application.Quit();
		}
	}
}
