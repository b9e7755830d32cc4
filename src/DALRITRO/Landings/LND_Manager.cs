using DALRITRO.Utilities;
using TravelBook;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// Base of the landing scene managers. On Start it captures the save slot, the managers and
	/// where the player came from, inits the zones and the callboard's tasks and runs InitLanding,
	/// then subscribes. Subclasses set up their scene state there; the base offers the race start
	/// (with the task reminder first), the pre-boss check and the travel book catch-ups.
	/// </summary>
	public abstract partial class LND_Manager<T> : BaseSceneManager<T>
		where T : LND_Manager<T>
	{
		[Header("Landing")]

#pragma warning disable CS0649

		[SerializeField]
		protected LND_BroManager _bro;

		[SerializeField]
		protected LND_CarManager _car;

		[SerializeField]
		protected LND_DialogueManager _dialogueManager;

		[SerializeField]
		protected UIEclipse _eclipse;

		[SerializeField]
		protected LND_TaskReminder _reminder;

		[SerializeField]
		protected LND_RaceStarter _raceStarter;

		[SerializeField, Optional]
		protected LND_TamePetManager _tamePetManager;

		[SerializeField]
		protected LND_BaseTaskManager _taskManager;

#pragma warning restore CS0649

		protected SaveSlot _saveSlot;
		protected QuestManager _questManager;
		protected PetManager _petManager;
		protected ItemManager _itemManager;
		protected SceneLoadManager _sceneLoadManager;
		protected TravelBookManager _travelBookManager;
		protected SceneName _prevSceneName;
		protected SceneType _prevSceneType;
		protected CarName _carName;

		protected override void StartInternal()
		{
			base.StartInternal();

			InitLanding();
			Subscribe();
		}

		protected override void OnDestroyInternal()
		{
			base.OnDestroyInternal();

			Unsubscribe();
		}

		/// <summary>
		/// Subclasses call the base first: everything they read is captured here.
		/// </summary>
		protected virtual void InitLanding()
		{
			_saveSlot = SaveManager.I.activeSlot;
			_questManager = QuestManager.I;
			_petManager = PetManager.I;
			_itemManager = ItemManager.I;
			_sceneLoadManager = SceneLoadManager.I;
			_travelBookManager = TravelBookManager.I;
			_prevSceneName = _sceneLoadManager.previousSceneName;
			_prevSceneType = _sceneLoadManager.previousSceneType;
			_carName = _saveSlot.carName.value;

			_zoneManager.Init();
			_taskManager.Init();
			InitPetInventory();
			LND_ItemInventory.I.Init(_zoneManager);
			InitMailbox();
		}

		/// <summary>
		/// The pet inventory of the scene, if any, gets the zones; the tame pets are set up with it and
		/// the selected one shown as the scene comes in.
		/// </summary>
		protected virtual void InitPetInventory()
		{
			var petInventory = LND_PetInventory.I;
			if (null != petInventory)
			{
				petInventory.Init(_zoneManager);

				if (null != _tamePetManager)
				{
					_tamePetManager.Init();
					_tamePetManager.AppearInstantlyIfSelected();
				}
			}
		}

		/// <summary>
		/// Letters are delivered when the player comes back from a race; the mailbox is then
		/// brought up to date.
		/// </summary>
		protected virtual void InitMailbox()
		{
			var mailbox = LND_MailboxManager.I;
			if (CanSceneStateBeChangedAfterPrevScene())
			{
				mailbox.ReceiveLetters();
			}

			mailbox.InitMailbox();
			InitMailboxFlag(mailbox);
		}

		/// <summary>
		/// The mailbox flag shows whether letters wait (LND_Manager.MailboxFlag.cs).
		/// </summary>
		partial void InitMailboxFlag(LND_MailboxManager mailbox);

		/// <summary>
		/// Subclasses bind their dialogue events to the player after calling the base.
		/// </summary>
		protected virtual void InitDiaglogues()
		{
			_dialogueManager.Init();
		}

		protected virtual void Subscribe() {}

		protected virtual void Unsubscribe() {}

		/// <summary>
		/// The talk before the boss is due once every general quest of the biome is done, unless
		/// the boss quest is already picked and the talk was had.
		/// </summary>
		protected virtual bool IsReadyForBeforeBossDialogue(bool isDialogueComplete)
		{
			if (_questManager.isBossQuestSelected && isDialogueComplete)
			{
				return false;
			}

			return _questManager.AreQuestsCompleted(QuestType.General);
		}

		/// <summary>
		/// The talk that unlocks a pet is due once its quest is done and the pet is not had yet.
		/// </summary>
		protected bool IsReadyForPetUnlockDialogue(QuestName questName, PetName petName)
		{
			return _questManager.IsQuestCompleted(questName) && !_petManager.IsAvailable(petName);
		}

		/// <summary>
		/// The story of a landing moves on only when the player comes back from a race.
		/// </summary>
		protected bool CanSceneStateBeChangedAfterPrevScene()
		{
			return 0 != (_prevSceneType & SceneType.Race);
		}

		protected abstract void StartRace();

		/// <summary>
		/// The player agreed to look for a task first: the race waits.
		/// </summary>
		protected virtual void OnTaskReminderPopupConfirm() {}

		/// <summary>
		/// The player races without a task.
		/// </summary>
		protected virtual void OnTaskReminderPopupDecline()
		{
			StartRace();
		}

		/// <summary>
		/// The car is ready: the player without a task is reminded first, otherwise the race
		/// starts.
		/// </summary>
		protected void ShowReminderOrStartRace()
		{
			if (_reminder.isRequired)
			{
				_reminder.Show(OnTaskReminderPopupConfirm, OnTaskReminderPopupDecline);
				return;
			}

			StartRace();
		}

		/// <summary>
		/// Leaves for the race of the current biome.
		/// </summary>
		protected void MoveToRace()
		{
			_raceStarter.StartRace(BiomeManager.I.raceSceneName);
		}

		protected void UnlockNewShopItems()
		{
			ItemManager.I.SetNewShopItemsAsUnlocked();
		}

		/// <summary>
		/// Photos of this biome that must be had before the boss and are still locked are taken
		/// now, so they can be unlocked later.
		/// </summary>
		protected void PrepareMissedTravelBookPhotosOnBeforeBoss()
		{
			BiomeName biomeName = BiomeManager.I.biomeName;
			foreach (ContentName name in TravelBookHelper.GetMustHaveBeforeBossPhotosNames(biomeName))
			{
				_travelBookManager.PreparePhoto(TravelBookHelper.CapturePhoto(name));
			}
		}

		protected void UnlockMissedTravelBookPhotosOnBeforeBoss()
		{
			BiomeName biomeName = BiomeManager.I.biomeName;
			foreach (ContentName name in TravelBookHelper.GetMustHaveBeforeBossPhotosNames(biomeName))
			{
				UnlockIfLocked(name);
			}
		}

		/// <summary>
		/// Arriving in a biome unlocks what the player missed of the biome before.
		/// </summary>
		protected void UnlockMissedTravelBookContentsOnArrival()
		{
			BiomeName previous = BiomeHelper.GetPreviousBiomeName(BiomeManager.I.biomeName);
			foreach (ContentName name in TravelBookHelper.GetMustHaveContentsNames(previous))
			{
				UnlockIfLocked(name);
			}
		}

		private void UnlockIfLocked(ContentName name)
		{
			if (ContentState.Locked == _travelBookManager.GetContentState(name))
			{
				if (ContentType.Photo == TravelBookHelper.GetContentType(name))
				{
					_travelBookManager.UnlockPhoto(name, true);
				}
				else
				{
					_travelBookManager.SetContentState(name, ContentState.Unlocked);
				}
			}
		}
	}
}
