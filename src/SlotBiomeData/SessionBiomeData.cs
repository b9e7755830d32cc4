using System.Collections.Generic;

using DALRITRO.Landings;

namespace SlotBiomeData
{
	/// <summary>
	/// Per-area state that lasts for one game session only; it is not written to the save file.
	/// A fresh instance starts every area at its defaults.
	/// </summary>
	public class SessionBiomeData
	{
		public NF nf = new NF();
		public WF wf = new WF();
		public GF gf = new GF();
		public ST st = new ST();
		public RM rm = new RM();
		public KC kc = new KC();
		public DD dd = new DD();
		public SW sw = new SW();
		public FB fb = new FB();

		/// <summary>
		/// A boss race plays its intro the first time in a session; the manager clears the flag
		/// once the intro has been shown.
		/// </summary>
		public class Boss
		{
			public bool intro = true;
		}

		public class NF
		{
			public Landing landing = new Landing();
			public Boss boss = new Boss();

			public class Landing
			{
				/// <summary>
				/// Index of the wolf met last; -1 until one is picked.
				/// </summary>
				public int wolfId = -1;
			}
		}

		public class WF
		{
			public Landing landing = new Landing();
			public Boss boss = new Boss();

			public class Landing
			{
				public bool isCallboardChestOpen;
			}
		}

		public class GF
		{
			public Shop shop = new Shop();
			public Boss boss = new Boss();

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

		public class ST
		{
			public Landing landing = new Landing();
			public Boss boss = new Boss();

			public class Landing
			{
				public bool isCompartmentOpen;
				public bool banjoBandSleep;
				/// <summary>
				/// -1 (STL_BanjoBandConsts.kDefaultSongId) until the band plays a song.
				/// </summary>
				public int banjoBandSongId = -1;
				public float banjoBandSongTime;
				public float sceneLeaveTime;
			}
		}

		public class RM
		{
			public Landing landing = new Landing();
			public Shop shop = new Shop();
			public Boss boss = new Boss();

			public class Landing
			{
				/// <summary>
				/// The stones as they were when the player went into the shop, rebuilt on return.
				/// </summary>
				public List<RML_StoneData> stones = new List<RML_StoneData>();
				public float stashXPosition;
			}

			public class Shop
			{
				public int tvOffCount;
				public bool isTVOn;
			}
		}

		public class KC
		{
			public Landing landing = new Landing();
			public Boss boss = new Boss();

			public class Landing
			{
				public KCL_RobotState robotState;
				public bool isWindowOpen;
				/// <summary>
				/// The first callboard opening of a session always shows the Kele text; it is
				/// cleared when used.
				/// </summary>
				public bool callboardKeleText = true;
				public int keleStateId;
				public KCL_BoxStorage boxStorage = new KCL_BoxStorage();
			}
		}

		public class DD
		{
			public Landing landing = new Landing();
			public Boss boss = new Boss();

			public class Landing
			{
				/// <summary>
				/// Perch of the chameleon; -1 until one is picked.
				/// </summary>
				public int chameleonPointId = -1;
				public ChuSkinName lastOutfit;
				public int outfitCount;
			}
		}

		public class SW
		{
			public Boss boss = new Boss();
		}

		public class FB
		{
			public Landing landing = new Landing();
			public Boss fight = new Boss();

			public class Landing
			{
				public bool hasPrevPiranhaX;
				public float prevPiranhaX;
			}
		}
	}
}
