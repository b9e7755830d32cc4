using UnityEngine;
using UnityEngine.SceneManagement;
using DALRITRO.Utilities;
using System;
using System.Collections.Generic;

/// <summary>
/// Manages quest behaviour outside of race.
/// </summary>
public sealed class QuestManager : UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>
{
	private const string kProfilePath = "Profiles/QuestManagerProfile";

	private QuestManagerProfile _profile = null;
	private QuestServer _server = null;
	private BiomeName _currentBiomeName = BiomeName.NONE;

	public static event Action<Quest> onQuestSelected;
	public static event Action<Quest> onQuestDeselected;
	public static event Action<Quest> onQuestCompleted;
	public static event Action<Quest> onQuestProgressed;

	public int completedMainQuestCount => _server.completedMainQuestCount;
	public bool isBossQuestSelected => mainQuest && mainQuest.isBoss;
	public bool hasMainQuest => _server.mainQuest;
	public bool hasSideQuest => _server.sideQuest;
	public Quest mainQuest { get { return _server.mainQuest; } }
	public Quest sideQuest { get { return _server.sideQuest; } }

	/// <summary>
	/// Unhooks both the global events and the current server, so a destroyed manager is no longer
	/// called by scene, biome or save events.
	/// </summary>
	protected override void OnDestroyInternal()
	{
		Unsubscribe();
		UnsubscribeServer();
	}

	/// <summary>
	/// Order matters: the server is built for the biome captured just before, and needs the profile
	/// only later, when a main quest is completed.
	/// </summary>
	protected override void InitInternal()
	{
		LoadProfile();
		CaptureBiomeName();
		CreateServer();

		Subscribe();
		SubscribeServer();
	}

	private void LoadProfile()
	{
		_profile = Resources.Load<QuestManagerProfile>(kProfilePath);
	}

	private void CaptureBiomeName()
	{
		_currentBiomeName = BiomeManager.I.biomeName;
	}

	/// <summary>
	/// Each call builds a new server over the active slot's storage; the old server's handlers must
	/// be removed first or its events would still reach this manager.
	/// </summary>
	private void CreateServer()
	{
		QuestStorage questStorage = SaveManager.I.activeSlot.questStorage;
		_server = new QuestServer(_currentBiomeName, questStorage);
	}

	/// <summary>
	/// Selects the main quest based on current biome.
	/// </summary>
	public void SelectBossQuest()
	{
		_server.SelectBossQuest(_currentBiomeName);
	}

	/// <summary>
	/// Marks the current boss quest as completed (assuming it is a boss quest).
	/// </summary>
	public void CompleteBossQuest()
	{
		_server.CompleteBossQuest();
	}

	/// <summary>
	/// Marks the specified quest as completed.
	/// </summary>
	public void CompleteQuest(QuestName questName)
	{
		_server.CompleteQuest(questName);
	}

	/// <summary>
	/// Marks the specified quest as completed.
	/// </summary>
	public void CompleteQuest(Quest quest)
	{
		_server.CompleteQuest(quest);
	}

	/// <summary>
	/// Increases the quest steps done count by specified amount and updates mainQuest and sideQuest variables.
	/// Automatically calls CompleteQuest if step count is completed.
	/// </summary>
	public void IncreaseDoneStepsCount(QuestName questName, int amount = 1)
	{
		_server.IncreaseDoneStepsCount(questName, amount);
	}

	/// <summary>
	/// Increases the quest steps done count by specified amount and updates mainQuest and sideQuest variables.
	/// Automatically calls CompleteQuest if step count is completed.
	/// </summary>
	public void IncreaseDoneStepsCount(Quest quest, int amount = 1)
	{
		_server.IncreaseDoneStepsCount(quest, amount);
	}

	/// <summary>
	/// Selects the specified quest as a main quest.
	/// </summary>
	public void SelectMainQuest(QuestName questName)
	{
		_server.SelectMainQuest(questName);
	}

	/// <summary>
	/// Selects the specified quest as a main quest.
	/// </summary>
	public void SelectMainQuest(Quest quest)
	{
		_server.SelectMainQuest(quest);
	}

	/// <summary>
	/// Selects the specified quest as a side quest.
	/// </summary>
	public void SelectSideQuest(QuestName questName)
	{
		_server.SelectSideQuest(questName);
	}

	/// <summary>
	/// Selects the specified quest as a side quest.
	/// </summary>
	public void SelectSideQuest(Quest quest)
	{
		_server.SelectSideQuest(quest);
	}

	/// <summary>
	/// Gets a quest by name.
	/// </summary>
	public Quest GetQuest(QuestName questName)
	{
		// Returns null when the name is not in storage; the return value of TryGetQuest is
		// ignored.
		_server.TryGetQuest(questName, out Quest quest, true);
		return quest;
	}

	/// <summary>
	/// General maps to the selected main quest, Side to the selected side quest; Boss and any other
	/// type give null.
	/// </summary>
	public Quest GetQuest(QuestType questType)
	{
		switch(questType)
		{
			case QuestType.General: return _server.mainQuest;
			case QuestType.Side: return _server.sideQuest;
			default: return null;
		}
	}

	/// <summary>
	/// Gets all quests of specified quest type for the current biome.
	/// </summary>
	public IEnumerable<Quest> GetQuests(QuestType questType)
	{
		return _server.GetQuests(questType, _currentBiomeName);
	}

	public bool IsQuestCompleted(QuestName questName)
	{
		return _server.IsQuestCompleted(questName);
	}

	public bool AreQuestsCompleted(QuestType questType)
	{
		return _server.AreQuestsCompleted(questType, _currentBiomeName);
	}

	private void OnQuestSelected(Quest quest)
	{
		DelegateUtility.InvokeSafe(onQuestSelected, quest);
	}

	private void OnQuestDeselected(Quest quest)
	{
		DelegateUtility.InvokeSafe(onQuestDeselected, quest);
	}

	/// <summary>
	/// Listeners run first, then the message, which is shown only for General quests.
	/// </summary>
	private void OnQuestCompleted(Quest quest)
	{
		DelegateUtility.InvokeSafe(onQuestCompleted, quest);
		PushQuestCompleteNotification(quest);
	}

	private void OnQuestProgressed(Quest quest)
	{
		DelegateUtility.InvokeSafe(onQuestProgressed, quest);
	}

	private void PushQuestCompleteNotification(Quest quest)
	{
		// Boss and Side quests finish without a message; only General ones push one.
		if(!quest || QuestType.General != quest.type)
		{
			return;
		}

		// The key is chosen at random on each completion and may be empty if the profile lists no
		// keys.
		Localization.LocalizableAdvanced.Data textData = new Localization.LocalizableAdvanced.Data()
		{
			formatKey = _profile.randomTaskCompleteKey
		};

		// The message stays up for 2 seconds.
		var notification = new SimpleNotification(SimpleNotification.Type.Mark, textData, 2f);
		NotificationManager.I.Push(notification, NotificationPriority.GameplayTaskDone);
	}

	/// <summary>
	/// Every scene load sets the boss quest's steps back to 0, so a boss run starts fresh each
	/// time.
	/// </summary>
	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		_server.ResetStepsIfBossQuest();
	}

	/// <summary>
	/// Clearing the selections first sets any active quest back to Unlocked in the old biome and
	/// raises deselect events; the old server is unhooked beforehand, so those events do not reach
	/// this manager's listeners.
	/// </summary>
	private void OnBiomeChanged(BiomeName biomeName)
	{
		UnsubscribeServer();
		SelectMainQuest((Quest)null);
		SelectSideQuest((Quest)null);
		_currentBiomeName = biomeName;
		CreateServer();
		SubscribeServer();
	}

	private void OnSaveSlotChanged()
	{
		OnStorageChanged();
	}

	private void OnSaveSlotCleared(int id)
	{
		OnStorageChanged();
	}

	private void OnSaveSlotCreated(int id)
	{
		OnStorageChanged();
	}

	/// <summary>
	/// A save slot that is switched, cleared or created gets a new server built from its own
	/// storage and biome. The old selections are not cleared, unlike a biome change.
	/// </summary>
	private void OnStorageChanged()
	{
		UnsubscribeServer();
		CaptureBiomeName();
		CreateServer();
		SubscribeServer();
	}

	private void Subscribe()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
		BiomeManager.onBiomeChanged += OnBiomeChanged;
		SaveManager.onSaveSlotChanged += OnSaveSlotChanged;
		SaveManager.onSaveSlotCleared += OnSaveSlotCleared;
		SaveManager.onSaveSlotCreated += OnSaveSlotCreated;
	}

	private void Unsubscribe()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
		BiomeManager.onBiomeChanged -= OnBiomeChanged;
		SaveManager.onSaveSlotChanged -= OnSaveSlotChanged;
		SaveManager.onSaveSlotCleared -= OnSaveSlotCleared;
		SaveManager.onSaveSlotCreated -= OnSaveSlotCreated;
	}

	private void SubscribeServer()
	{
		_server.onQuestSelected += OnQuestSelected;
		_server.onQuestDeselected += OnQuestDeselected;
		_server.onQuestCompleted += OnQuestCompleted;
		_server.onQuestProgressed += OnQuestProgressed;
	}

	/// <summary>
	/// Null check needed because OnDestroyInternal can run before InitInternal has created a
	/// server.
	/// </summary>
	private void UnsubscribeServer()
	{
		if(_server != null)
		{
			_server.onQuestSelected -= OnQuestSelected;
			_server.onQuestDeselected -= OnQuestDeselected;
			_server.onQuestCompleted -= OnQuestCompleted;
			_server.onQuestProgressed -= OnQuestProgressed;
		}
	}
}
