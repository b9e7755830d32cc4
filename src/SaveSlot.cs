/// <summary>
/// The save slot as the game sees it: a view over the slot of the current save format
/// (SaveVersioning.v0.SaveSlot). Every member reads and writes the underlying slot, so changes
/// go into the save; SaveManager keeps one view per slot for as long as it lives.
/// </summary>
public class SaveSlot
{
	/// <summary>
	/// The one underlying slot for the life of this view; every property below reads or writes a
	/// field of it, and nothing is cached here.
	/// </summary>
	private readonly SaveVersioning.v0.SaveSlot _data;

	/// <summary>
	/// The slot is stored without a null check, so a null slot only fails later, with
	/// NullReferenceException on the first member used.
	/// </summary>
	public SaveSlot(SaveVersioning.v0.SaveSlot data)
	{
		this._data = data;
	}

	public int slotID
	{
		// Read-only here: the view gives no way to change a slot's ID.
		get { return this._data.slotID; }
	}

	public BiomeNameStableEnum biomeName
	{
		get { return this._data.biomeName; }
		// Setters write straight into the underlying slot in memory; nothing reaches the disk
		// until SaveManager.Save runs.
		set { this._data.biomeName = value; }
	}

	public ChuSkinNameStableEnum chuSkinName
	{
		get { return this._data.chuSkinName; }
		set { this._data.chuSkinName = value; }
	}

	public CarNameStableEnum carName
	{
		get { return this._data.carName; }
		set { this._data.carName = value; }
	}

	public TutorialState tutorialState
	{
		get { return this._data.tutorialState; }
		set { this._data.tutorialState = value; }
	}

	public CoopAccess coopAccess
	{
		get { return this._data.coopAccess; }
		set { this._data.coopAccess = value; }
	}

	public SlotCardColor cardColor
	{
		get { return this._data.cardColor; }
		set { this._data.cardColor = value; }
	}

	public BiomeNameStableEnum lastRemarkedBiome
	{
		get { return this._data.lastRemarkedBiome; }
		set { this._data.lastRemarkedBiome = value; }
	}

	/// <summary>
	/// Assigning a storage swaps the object the slot holds; the previous one is no longer part of
	/// the slot.
	/// </summary>
	public ItemStorage itemStorage
	{
		get { return this._data.itemStorage; }
		set { this._data.itemStorage = value; }
	}

	public QuestStorage questStorage
	{
		get { return this._data.questStorage; }
		set { this._data.questStorage = value; }
	}

	public PetStorage petStorage
	{
		get { return this._data.petStorage; }
		set { this._data.petStorage = value; }
	}

	public PersistentStatisticsStorage statisticsStorage
	{
		get { return this._data.statisticsStorage; }
		set { this._data.statisticsStorage = value; }
	}

	/// <summary>
	/// The biome data is split: this part is kept with the progress, while sessionBiomeData holds
	/// the part that ClearSession resets.
	/// </summary>
	public SlotBiomeData.PersistentBiomeData persistentBiomeData
	{
		get { return this._data.persistentBiomeData; }
		set { this._data.persistentBiomeData = value; }
	}

	public AnalyticsStorage analyticsStorage
	{
		get { return this._data.analyticsStorage; }
		set { this._data.analyticsStorage = value; }
	}

	public GumStorage gumStorage
	{
		get { return this._data.gumStorage; }
		set { this._data.gumStorage = value; }
	}

	public TravelBook.TravelBookStorage travelBookStorage
	{
		get { return this._data.travelBookStorage; }
		set { this._data.travelBookStorage = value; }
	}

	public PostcardStorage postcardStorage
	{
		get { return this._data.postcardStorage; }
		set { this._data.postcardStorage = value; }
	}

	public MirageStorage mirageStorage
	{
		get { return this._data.mirageStorage; }
		set { this._data.mirageStorage = value; }
	}

	public KonamiStorage konamiStorage
	{
		get { return this._data.konamiStorage; }
		set { this._data.konamiStorage = value; }
	}

	public MushroomStashStorage mushroomStashStorage
	{
		get { return this._data.mushroomStashStorage; }
		set { this._data.mushroomStashStorage = value; }
	}

	public QuestObstaclePerformStorage questObstaclePerformStorage
	{
		get { return this._data.questObstaclePerformStorage; }
		set { this._data.questObstaclePerformStorage = value; }
	}

	public DALRITRO.Landings.LND_QuestDialogueChainStorage questDialogueStorage
	{
		get { return this._data.questDialogueStorage; }
		set { this._data.questDialogueStorage = value; }
	}

	public DALRITRO.Landings.LND_LetterFriendStorage letterFriendStorage
	{
		get { return this._data.letterFriendStorage; }
		set { this._data.letterFriendStorage = value; }
	}

	public GFL_FerretDialogueStorage ferretDialogueStorage
	{
		get { return this._data.ferretDialogueStorage; }
		set { this._data.ferretDialogueStorage = value; }
	}

	public DALRITRO.Landings.KCL_XOStorage xoStorage
	{
		get { return this._data.xoStorage; }
		set { this._data.xoStorage = value; }
	}

	// Session state: not saved, reset by ClearSession.

	public int taskReminderSkipCount
	{
		// ClearSession sets this to -1, so -1 is the value a new session starts with, not 0.
		get { return this._data.taskReminderSkipCount; }
		set { this._data.taskReminderSkipCount = value; }
	}

	/// <summary>
	/// Reset to 0 by ClearSession, so damage from one session does not reach the next.
	/// </summary>
	public int vehicleDamage
	{
		get { return this._data.vehicleDamage; }
		set { this._data.vehicleDamage = value; }
	}

	public bool isNewBiome
	{
		get { return this._data.isNewBiome; }
		set { this._data.isNewBiome = value; }
	}

	public bool isCarRepaired
	{
		get { return this._data.isCarRepaired; }
		set { this._data.isCarRepaired = value; }
	}

	/// <summary>
	/// Like the other session flags, this is false again after ClearSession, so a challenge opened
	/// from the master menu is marked so only within that session.
	/// </summary>
	public bool isChallengeLoadedViaMasterMenu
	{
		get { return this._data.isChallengeLoadedViaMasterMenu; }
		set { this._data.isChallengeLoadedViaMasterMenu = value; }
	}

	public SlotBiomeData.SessionBiomeData sessionBiomeData
	{
		get { return this._data.sessionBiomeData; }
		set { this._data.sessionBiomeData = value; }
	}

	public Weather.WeatherStorage weatherSessionStorage
	{
		get { return this._data.weatherSessionStorage; }
		set { this._data.weatherSessionStorage = value; }
	}

	public DALRITRO.Landings.LND_BroLocationData broLocationData
	{
		get { return this._data.broLocationData; }
		set { this._data.broLocationData = value; }
	}

	/// <summary>
	/// Starts a new session on this slot: resets the session state to what a fresh slot has and
	/// keeps the saved progress.
	/// </summary>
	public void ClearSession()
	{
		// SaveManager calls this on each view right after building it at load, so these values are
		// what every loaded slot starts with, whatever the file held.
		this._data.taskReminderSkipCount = -1;
		this._data.vehicleDamage = 0;
		this._data.isNewBiome = false;
		this._data.isCarRepaired = false;
		this._data.isChallengeLoadedViaMasterMenu = false;
		// The session storages get new objects instead of being emptied field by field, so nothing
		// from the last session stays in them.
		this._data.sessionBiomeData = new SlotBiomeData.SessionBiomeData();
		this._data.weatherSessionStorage = new Weather.WeatherStorage();
		// Reset to the default of its type rather than to a new instance, unlike the two storages
		// above.
		this._data.broLocationData = default(DALRITRO.Landings.LND_BroLocationData);
	}
}
