using DALRITRO.Landings;

namespace SlotBiomeData
{
	/// <summary>
	/// Per-area state that lasts for one game session only; it is not written to the save file.
	/// A fresh instance starts every area at its defaults.
	/// </summary>
	public class SessionBiomeData
	{
		public GF gf = new GF();
		public RM rm = new RM();
		public KC kc = new KC();

		public class GF
		{
			public Shop shop = new Shop();

			public class Shop
			{
				/// <summary>
				/// Shop visits left before the music radio plays again; 0 or less means ready.
				/// </summary>
				public int offCount;
				public int leaveScenePlaybackSamplesCount;
				public float leaveSceneTime;
				public bool radioState;
			}
		}

		public class RM
		{
			public Shop shop = new Shop();

			public class Shop
			{
				public int tvOffCount;
				public bool isTVOn;
			}
		}

		public class KC
		{
			public Landing landing = new Landing();

			public class Landing
			{
				public KCL_RobotState robotState;
			}
		}
	}
}
