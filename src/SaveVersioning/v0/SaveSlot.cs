/*
 * Holds one save slot: its ID, biome, skin, car, tutorial and co-op progress, card color and a set
 * of storage objects, which serialize, plus [NonSerialized] counters, flags and session data kept
 * only in memory. The constructor stores slotID, then Clear assigns defaults and fresh storage
 * objects; Clear never changes slotID, so a slot keeps its position through resets.
 */
using System;

namespace SaveVersioning.v0
{
	[Serializable]
	public class SaveSlot
	{
		public int slotID;
		public BiomeNameStableEnum biomeName;
		public ChuSkinNameStableEnum chuSkinName;
		public CarNameStableEnum carName;
		public TutorialState tutorialState;
		public CoopAccess coopAccess;
		public SlotCardColor cardColor;
		public BiomeNameStableEnum lastRemarkedBiome;
		public ItemStorage itemStorage;
		public QuestStorage questStorage;
		public PetStorage petStorage;
		public PersistentStatisticsStorage statisticsStorage;
		public SlotBiomeData.PersistentBiomeData persistentBiomeData;
		public AnalyticsStorage analyticsStorage;
		public GumStorage gumStorage;
		public TravelBook.TravelBookStorage travelBookStorage;
		public PostcardStorage postcardStorage;
		public MirageStorage mirageStorage;
		public KonamiStorage konamiStorage;
		public MushroomStashStorage mushroomStashStorage;
		public QuestObstaclePerformStorage questObstaclePerformStorage;
		public DALRITRO.Landings.LND_QuestDialogueChainStorage questDialogueStorage;
		public DALRITRO.Landings.LND_LetterFriendStorage letterFriendStorage;
		public GFL_FerretDialogueStorage ferretDialogueStorage;
		public DALRITRO.Landings.KCL_XOStorage xoStorage;

		/// <summary>
		/// These are skipped by serialization, so their values are not saved with the slot.
		/// </summary>
		[NonSerialized] public int taskReminderSkipCount;
		[NonSerialized] public int vehicleDamage;
		[NonSerialized] public bool isNewBiome;
		[NonSerialized] public bool isCarRepaired;
		[NonSerialized] public bool isChallengeLoadedViaMasterMenu;
		[NonSerialized] public SlotBiomeData.SessionBiomeData sessionBiomeData;
		[NonSerialized] public Weather.WeatherStorage weatherSessionStorage;
		/// <summary>
		/// Clear does not assign this field, so its value survives a Clear.
		/// </summary>
		[NonSerialized] public DALRITRO.Landings.LND_BroLocationData broLocationData;

		public SaveSlot(int slotID)
		{
			this.slotID = slotID;
			Clear();
		}

		public void Clear()
		{
			// Values come from BiomeName, ChuSkinName and CarName but are stored in the
			// StableEnum-typed fields, so a conversion between them must exist.
			biomeName = BiomeName.NightForest;
			chuSkinName = ChuSkinName.Regular;
			carName = CarName.Handicraft;
			tutorialState = TutorialState.None;
			coopAccess = CoopAccess.Locked;
			cardColor = SlotCardColor.Brown;
			lastRemarkedBiome = BiomeName.NightForest;
			// Each storage is replaced with a new instance, so references taken from this slot
			// before Clear keep the old objects and data.
			itemStorage = new ItemStorage();
			questStorage = new QuestStorage();
			petStorage = new PetStorage();
			statisticsStorage = new PersistentStatisticsStorage();
			persistentBiomeData = new SlotBiomeData.PersistentBiomeData();
			analyticsStorage = new AnalyticsStorage();
			gumStorage = new GumStorage();
			travelBookStorage = new TravelBook.TravelBookStorage();
			postcardStorage = new PostcardStorage();
			mirageStorage = new MirageStorage();
			konamiStorage = new KonamiStorage();
			mushroomStashStorage = new MushroomStashStorage();
			questObstaclePerformStorage = new QuestObstaclePerformStorage();
			questDialogueStorage = new DALRITRO.Landings.LND_QuestDialogueChainStorage();
			letterFriendStorage = new DALRITRO.Landings.LND_LetterFriendStorage();
			ferretDialogueStorage = new GFL_FerretDialogueStorage();
			xoStorage = new DALRITRO.Landings.KCL_XOStorage();

			taskReminderSkipCount = -1;
			vehicleDamage = 0;
			isNewBiome = false;
			isCarRepaired = false;
			isChallengeLoadedViaMasterMenu = false;
			// Session objects are replaced as well, so Clear discards in-memory state along with
			// saved state.
			sessionBiomeData = new SlotBiomeData.SessionBiomeData();
			weatherSessionStorage = new Weather.WeatherStorage();
		}
	}
}
