// Stand-in for the Steam client library: no Steam client is running, so every client is invalid and nothing reaches the network.
using System;

namespace Facepunch.Steamworks
{
	public static class Config
	{
		/// <summary>
		/// Records the platform name; nothing else depends on it.
		/// </summary>
		public static void ForUnity(string platform)
		{
			Config.platform = platform;
		}

		internal static string platform { get; private set; }
	}

	/// <summary>
	/// A connection to the local Steam client. None is running, so IsValid is always false.
	/// </summary>
	public class Client : IDisposable
	{
		public Client(uint appId)
		{
			this.AppId = appId;
			this.Overlay = new Overlay();
		}

		public uint AppId { get; }

		public bool IsValid
		{
			get { return false; }
		}

		public Overlay Overlay { get; private set; }

		/// <summary>
		/// Empty: there is no Steam user whose language could be read.
		/// </summary>
		public string CurrentLanguage
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// 0: no user is logged in.
		/// </summary>
		public ulong SteamId
		{
			get { return 0; }
		}

		public void Dispose()
		{
			this.Overlay = null;
		}
	}

	/// <summary>
	/// The in-game overlay; it never opens.
	/// </summary>
	public class Overlay
	{
		internal Overlay()
		{
		}

		public event Action<bool> OnStateChanged;

		/// <summary>
		/// Does nothing: there is no overlay to show the store page in.
		/// </summary>
		public void OpenStore(uint appId)
		{
		}
	}
}
