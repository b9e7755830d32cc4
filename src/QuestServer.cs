/*
 * Tracks the selected main and side quests for one biome over a QuestStorage dictionary, and
 * raises events on selection, deselection, progress and completion. Construction loads the biome's
 * presets, refills the slots from quests saved as Active, unlocks locked quests, counts completed
 * main quests and clears boss progress. Every selection goes through SelectQuestInternal, which
 * keeps quest states in step with the two slots. Completion empties the matching slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Object = UnityEngine.Object;
using DALRITRO.Utilities;

public class QuestServer
{
	public event Action<Quest> onQuestSelected;
	public event Action<Quest> onQuestDeselected;
	public event Action<Quest> onQuestCompleted;
	public event Action<Quest> onQuestProgressed;

	private int _completedMainQuestCount = 0;
	private Quest _mainQuest = null;
	private Quest _sideQuest = null;

	private QuestStorage _storage = null;

	public Quest mainQuest { get { return _mainQuest; } }
	public Quest sideQuest { get { return _sideQuest; } }
	public int completedMainQuestCount => _completedMainQuestCount;

	/// <summary>
	/// LoadQuests must run first: the steps after it read the stored quests, and the boss reset
	/// reads the main slot that loading may fill.
	/// </summary>
	public QuestServer(BiomeName biomeName, QuestStorage storage)
	{
		_storage = storage;

		LoadQuests(biomeName);
		UnlockQuestsIfLocked(biomeName);
		CalculateCompletedCount(biomeName);
		ResetStepsIfBossQuest();
	}

	public void CompleteQuest(QuestName questName)
	{
		if(TryGetQuest(questName, out Quest quest))
		{
			CompleteQuest(quest);
		}
	}

	public void CompleteQuest(Quest quest)
	{
		if(!quest || QuestState.Completed == quest.state)
		{
			return;
		}

		// Setting done steps to the required count makes stats read "5 / 5" even when a quest is
		// completed directly.
		quest.doneStepCount = quest.requiredStepCount;
		quest.state = QuestState.Completed;

		// The main count rises before the event fires, so listeners see the new total. The slot is
		// cleared whether or not this quest was the selected one.
		if(quest.isMain)
		{
			++_completedMainQuestCount;
			DelegateUtility.InvokeSafe(onQuestCompleted, quest);
			SelectMainQuestInternal(null);
		}
		else
		{
			DelegateUtility.InvokeSafe(onQuestCompleted, quest);
			SelectSideQuestInternal(null);
		}
	}

	public void CompleteBossQuest()
	{
		if(_mainQuest && _mainQuest.isBoss)
		{
			CompleteQuest(_mainQuest);
		}
	}

	public bool IsQuestCompleted(QuestName questName)
	{
		if(!TryGetQuest(questName, out Quest quest))
		{
			return false;
		}

		return QuestState.Completed == quest.state;
	}

	/// <summary>
	/// Returns true when the biome has no quests of this type.
	/// </summary>
	public bool AreQuestsCompleted(QuestType questType, BiomeName biomeName)
	{
		foreach(Quest quest in _storage.quests.Values)
		{
			if(quest.biomeName == biomeName 
				&& quest.type == questType
				&& QuestState.Completed != quest.state)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// The iterator runs lazily over the live dictionary, so adding to storage.quests while
	/// enumerating throws.
	/// </summary>
	public IEnumerable<Quest> GetQuests(QuestType questType, BiomeName biomeName)
	{
		Dictionary<QuestName, Quest>.ValueCollection quests = _storage.quests.Values;
		foreach(Quest quest in quests)
		{
			if(quest.biomeName == biomeName && quest.type == questType)
			{
				yield return quest;
			}
		}
	}

	/// <summary>
	/// Resetting first keeps repeated calls from accumulating. Only completed main quests of the
	/// given biome count.
	/// </summary>
	public void CalculateCompletedCount(BiomeName biomeName)
	{
		_completedMainQuestCount = 0;
		foreach(Quest quest in _storage.quests.Values)
		{
			if(quest.isMain && QuestState.Completed == quest.state && quest.biomeName == biomeName)
			{
				++_completedMainQuestCount;
			}
		}
	}

	public bool TryGetQuest(QuestName questName, out Quest quest, bool silently = false)
	{
		if(!_storage.quests.TryGetValue(questName, out quest))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Restarts boss progress at zero. It runs at construction, and QuestManager also calls it on
	/// every scene load.
	/// </summary>
	public void ResetStepsIfBossQuest()
	{
		if(_mainQuest && _mainQuest.isBoss)
		{
			_mainQuest.doneStepCount = 0;
		}
	}

	public void SelectBossQuest(BiomeName biomeName)
	{
		// Already selected
		if(_mainQuest
			&& _mainQuest.isBoss
			&& _mainQuest.biomeName == biomeName)
		{
			return;
		}

		// When storage has no quest by this name, selection does nothing.
		QuestName mainQuestName = QuestHelper.GetBossQuest(biomeName);
		SelectMainQuest(mainQuestName);
	}

	/// <summary>
	/// Restores only quests saved as Active, putting main types in the main slot and Side quests in
	/// the side slot.
	/// </summary>
	private void SelectQuestIfActive(Quest quest)
	{
		if(QuestState.Active != quest.state)
		{
			return;
		}

		if(quest.isMain)
		{
			SelectMainQuestInternal(quest);
		}
		else
		{
			SelectSideQuestInternal(quest);
		}
	}

	public void SelectMainQuest(QuestName questName)
	{
		if(TryGetQuest(questName, out Quest quest))
		{
			SelectMainQuest(quest);
		}
	}

	public void SelectMainQuest(Quest quest)
	{
		// Null passes and clears the main slot, while a Side quest is rejected.
		if(quest && !quest.isMain)
		{
			return;
		}

		SelectMainQuestInternal(quest);
	}

	private void SelectMainQuestInternal(Quest quest)
	{
		if(SelectQuestInternal(ref _mainQuest, quest))
		{
			// Only an actual change of main quest resets the reminder; side selections never do.
			ResetReminder();
		}
	}

	public void SelectSideQuest(QuestName questName)
	{
		if(TryGetQuest(questName, out Quest quest))
		{
			SelectSideQuest(quest);
		}
	}

	public void SelectSideQuest(Quest quest)
	{
		// Only the Side type is accepted; null clears the slot.
		if(quest && QuestType.Side != quest.type)
		{
			return;
		}

		SelectSideQuestInternal(quest);
	}

	private void SelectSideQuestInternal(Quest quest)
	{
		SelectQuestInternal(ref _sideQuest, quest);
	}

	private bool SelectQuestInternal(ref Quest current, Quest selected)
	{
		// Returns false and fires nothing when the slot already holds this quest.
		if(current == selected)
		{
			return false;
		}

		if(current)
		{
			// A quest leaving the slot drops to Unlocked only if it is still Active, so a
			// completed quest stays Completed.
			if(QuestState.Active == current.state)
			{
				current.state = QuestState.Unlocked;
			}

			DelegateUtility.InvokeSafe(onQuestDeselected, current);
		}

		current = selected;

		if(current)
		{
			// The new quest becomes Active whatever its prior state. Deselect fires before the
			// swap and select fires after it.
			current.state = QuestState.Active;
			DelegateUtility.InvokeSafe(onQuestSelected, current);
		}

		return true;
	}

	public void IncreaseDoneStepsCount(QuestName questName, int amount = 1)
	{
		if(!TryGetQuest(questName, out Quest quest))
		{
			return;
		}

		// By name, progress applies only to the quest in the main or side slot; an unselected
		// quest does not advance.
		if(_mainQuest && _mainQuest.questName == questName)
		{
			IncreaseDoneStepsCount(_mainQuest, amount);
		}
		else if(_sideQuest && _sideQuest.questName == questName)
		{
			IncreaseDoneStepsCount(_sideQuest, amount);
		}
	}

	public void IncreaseDoneStepsCount(Quest quest, int amount = 1)
	{
		// Locked and Completed quests ignore progress. A quest passed directly advances even when
		// it is not selected.
		if(!quest || QuestState.Locked == quest.state || QuestState.Completed == quest.state)
		{
			return;
		}

		// Example: 4 of 5 done plus 3 gives 7, progress fires, then completion sets done back to
		// 5.
		quest.doneStepCount += amount;
		DelegateUtility.InvokeSafe(onQuestProgressed, quest);

		if(quest.requiredStepCount <= quest.doneStepCount)
		{
			CompleteQuest(quest);
		}
	}

	public void UnlockQuestsIfLocked(BiomeName biomeName)
	{
		foreach(Quest quest in _storage.quests.Values)
		{
			if(quest.biomeName == biomeName && QuestState.Locked == quest.state)
			{
				quest.state = QuestState.Unlocked;
			}
		}
	}

	/// <summary>
	/// Returns false when the container or biome entry is missing, leaving storage untouched.
	/// </summary>
	public bool LoadQuests(BiomeName biomeName)
	{
		QuestPreset[] presets = LoadPresets(biomeName);
		if(presets == null)
		{
			return false;
		}

		int presetsLength = presets.Length;
		for(int i = 0; i < presetsLength; ++i)
		{
			QuestPreset preset = presets[i];
			QuestName questName = preset.questName;
			// A stored quest keeps its saved steps and state and only refreshes its descriptive
			// fields. A new quest starts from the preset's values.
			if(!_storage.quests.TryGetValue(questName, out Quest quest))
			{
				quest = new Quest(preset);
				_storage.quests.Add(questName, quest);
			}
			else
			{
				quest.Init(preset);
			}

			SelectQuestIfActive(quest);
		}

		return true;
	}

	private QuestPreset[] LoadPresets(BiomeName biomeName)
	{
		// The container is loaded again on every call.
		QuestPresetContainer questPresetContainer = Resources.Load<QuestPresetContainer>("ScriptableObjects/QuestPresetContainer");
		if(null == questPresetContainer)
		{
			return null;
		}

		QuestPreset[] presets = questPresetContainer[biomeName];
		if(null == presets)
		{
			return null;
		}

		return presets;
	}

	private void ResetReminder()
	{
		// This writes to whichever save slot is active when the selection changes.
		SaveSlot slot = SaveManager.I.activeSlot;
		slot.taskReminderSkipCount = 0;
	}
}
