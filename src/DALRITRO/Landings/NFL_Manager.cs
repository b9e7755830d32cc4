/*
 * Sets up this landing scene and moves it through a saved sequence of states: shop presentation,
 * after shop, callboard presentation, after callboard, then usual. BeforeBoss and Boss are
 * inserted when the boss dialogue becomes due. InitLanding reads the state from the save slot and
 * calls one setup method for it. Dialogue-end events, the callboard closing and scene loads write
 * the next state back to the save. StartRace advances the presentation states before leaving for
 * the race.
 */
using GameAnalyticsSDK;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
  [Serializable]
  public class NFL_SceneStateStableEnum : StableEnum<NFL_SceneState>
  {
    /// <summary>
    /// Lets a plain NFL_SceneState be assigned where the serialized wrapper is expected, as in the
    /// sceneState assignments below.
    /// </summary>
    public static implicit operator NFL_SceneStateStableEnum(NFL_SceneState value)
    {
      return new NFL_SceneStateStableEnum { _value = value };
    }
  }

  public class NFL_Manager : LND_Manager<NFL_Manager>
  {
    [Header("NFL")]
    [SerializeField] SimpleAchievement _beginnerAch;
    [SerializeField] NFL_ChuManager _chu;
    [SerializeField] LND_NeonRepairBox _repairBox;
    [SerializeField] NFL_ShopWoodcraftSign _shopWoodcraftSign;
    [SerializeField] LND_Callboard _callboard;
    [SerializeField] NFL_CallboardBody _callboardBody;
    [SerializeField] NFL_CallboardLightManager _callboardLight;
    [SerializeField] NFL_WorldRouteHelper _routeHelper;
    [SerializeField] NFL_WolfManager _wolf;
    [SerializeField] NFL_MailboxMouse _mailboxMouse;
    [SerializeField] NFL_DialogueServerHelper _dialogueHelper;
    [SerializeField] NFL_DialogueEventContainer _eventContainer;
    [SerializeField] NFL_AudioHelper _audioHelper;

    SlotBiomeData.PersistentBiomeData.NF.Landing _sceneSave;

    // ===== LND_Manager===================================================== //
    protected override void InitLanding()
    {
      // CaptureSaveData must come first because CaptureSceneState and the state setup read
      // _sceneSave. _wolf.Init loads the save that the wolf SetState calls use.
      // SetMailboxMouseState runs after the state may have been switched to BeforeBoss.
      base.InitLanding();
      CaptureSaveData();
      _chu.Init();
      _wolf.Init();
      CaptureSceneState();
      _bro.Init();
      InitDiaglogues();
      SetSceneState();
      SetMailboxMouseState();
    }
    void CaptureSaveData()
    {
      _sceneSave = _saveSlot.persistentBiomeData.nf.landing;
    }
    protected override void InitDiaglogues()
    {
      base.InitDiaglogues();

      var dialoguePlayer = _dialogueManager.player;
      // Named events fired by the dialogue player call back into this manager and its helpers; the
      // End events finish a presentation step.
      _eventContainer.Bind(dialoguePlayer, NFL_EventName.ShopEnd, OnShopPresentationEnd);
      _eventContainer.Bind(dialoguePlayer, NFL_EventName.CallboardEnd, OnCallboardPresentationEnd);
      _eventContainer.Bind(dialoguePlayer, NFL_EventName.BossEnd, OnBeforeBossDialogueEnd);
      _eventContainer.Bind(dialoguePlayer, NFL_EventName.QuestClueEnd, OnQuestClueDialogueEnd);
      _eventContainer.Bind(dialoguePlayer, NFL_EventName.LockScene, _zoneManager.LockZones);
      _eventContainer.Bind(dialoguePlayer, NFL_EventName.CallboardNeonSign, _callboardLight.EnableNeonSign);
      _eventContainer.Bind(dialoguePlayer, NFL_EventName.WolfShow, _wolf.PlayGuideShowAnimation);
      _eventContainer.Bind(dialoguePlayer, NFL_EventName.ChuTurnToLeftAndTalk, _chu.TurnToLeftAndTalk);
      _eventContainer.Bind(dialoguePlayer, NFL_EventName.ChuTurnToLeft, _chu.TurnToLeft);
    }
    void CaptureSceneState()
    {
      // When the base check says the boss dialogue is due, this overrides whatever state was
      // saved. The state becomes Boss only when that dialogue ends.
      var required = IsReadyForBeforeBossDialogue(_sceneSave.bossDialogueComplete);
      if (required) _sceneSave.sceneState = NFL_SceneState.BeforeBoss;
    }
    void SetSceneState()
    {
      // Any state without its own case, including Usual, falls to OnUsual.
      switch (_sceneSave.sceneState.value)
      {
        case NFL_SceneState.ShopPresentation: OnShopPresentationStart(); break;
        case NFL_SceneState.AfterShopPresentation: OnAfterShopPresentation(); break;
        case NFL_SceneState.CallboardPresentation: OnCallboardPresentationStart(); break;
        case NFL_SceneState.AfterCallboardPresentation: OnAfterCallboardPresentation(); break;
        case NFL_SceneState.BeforeBoss: OnBeforeBoss(); break;
        case NFL_SceneState.Boss: OnBoss(); break;
        default: OnUsual(); break;
      }
    }
    void SetMailboxMouseState()
    {
      // The mouse is held closed during every presentation state and BeforeBoss; only Usual and
      // Boss leave it free.
      switch (_sceneSave.sceneState.value)
      {
        case NFL_SceneState.Usual:
        case NFL_SceneState.Boss: break;
        default: _mailboxMouse.forceClose = true; break;
      }
    }
    void OnUsual()
    {
      _dialogueHelper.OnUsual();
      _zoneManager.UnlockZones();
      _routeHelper.SetAll();

      // Arriving from Intro or NFS starts with an idle Chu and a normal car, and NFS also keeps
      // the previous wolf and plays the door sound. Any other previous scene starts with Chu
      // pulling the car and the repair box waiting.
      switch (_prevSceneName)
      {
        case SceneName.Intro:
        {
          _wolf.SetState(NFL_WolfState.Random);
          _chu.Idle();
          _car.Init();
          _repairBox.Init();
          break;
        }
        case SceneName.NFS:
        {
          _wolf.SetState(NFL_WolfState.Last);
          _chu.Idle();
          _car.Init();
          _repairBox.Init();
          _audioHelper.PlayDoorClose();
          break;
        }
        default:
        {
          _wolf.SetState(NFL_WolfState.Random);
          _chu.Pull();
          _car.Init(LND_CarState.IsBeingPulled);
          _repairBox.Init(LND_RepairBoxState.Wait);
          break;
        }
      }
      _audioHelper.PlayRaceMusic();
    }
    void OnBeforeBoss()
    {
      PrepareMissedTravelBookPhotosOnBeforeBoss();
      _dialogueHelper.OnBeforeBoss();
      _zoneManager.UnlockZones();
      _routeHelper.SetAll();

      _wolf.SetState(NFL_WolfState.BeforeChuchunya);
      switch (_prevSceneName)
      {
        case SceneName.NFS:
        {
          _chu.Idle();
          _car.Init();
          _repairBox.Init();
          _audioHelper.PlayDoorClose();
          break;
        }
        default:
        {
          _chu.Pull();
          _car.Init(LND_CarState.IsBeingPulled);
          _repairBox.Init(LND_RepairBoxState.Wait);
          break;
        }
      }
    }
    void OnBeforeBossDialogueEnd()
    {
      StartCoroutine(OnBeforeBossDialogueEndCoroutine());
    }
    IEnumerator OnBeforeBossDialogueEndCoroutine()
    {
      _sceneSave.sceneState = NFL_SceneState.Boss;
      _questManager.SelectSideQuest(null);
      _questManager.SelectBossQuest();

      UnlockMissedTravelBookPhotosOnBeforeBoss();

      _chu.TurnToRight();
      // Waiting one frame delays unlocking the zones until after the dialogue-end callback has
      // returned.
      yield return null;

      _zoneManager.UnlockZones();
    }
    void OnQuestClueDialogueEnd()
    {
      StartCoroutine(OnQuestClueDialogueEndCoroutine());
    }
    IEnumerator OnQuestClueDialogueEndCoroutine()
    {
      _chu.TurnToRight();
      yield return null;

      _zoneManager.UnlockZones();
    }
    void OnBoss()
    {
      _zoneManager.UnlockZones();
      _routeHelper.SetAll();

      switch (_prevSceneName)
      {
        case SceneName.NFS:
        {
          _chu.Idle();
          _car.Init();
          _repairBox.Init();
          _audioHelper.PlayDoorClose();
          break;
        }
        default:
        {
          _chu.Pull();
          _car.Init(LND_CarState.IsBeingPulled);
          _repairBox.Init(LND_RepairBoxState.Wait);
          break;
        }
      }
    }
    void OnShopPresentationStart()
    {
      // Leaving for NFS during this presentation saves AfterShopPresentation through this handler;
      // Unsubscribe removes it.
      SceneLoadManager.onSceneIsGoingToBeLoaded += OnSceneIsGoingToBeLoaded;

      _dialogueHelper.OnShopPresentation();
      _callboardBody.Disable();
      _chu.LookToLeft();
      _wolf.SetState(NFL_WolfState.Guide);
      _car.Init(LND_CarState.IsRepaired);
      _repairBox.Init(LND_RepairBoxState.None);

      // Zones stay locked until the shop dialogue ends, and then only the shop route is opened.
      _zoneManager.LockZones();
    }
    void OnShopPresentationEnd()
    {
      StartCoroutine(OnShopPresentationEndCoroutine());
    }
    IEnumerator OnShopPresentationEndCoroutine()
    {
      _chu.TurnFromLookToIdle();
      _shopWoodcraftSign.Enable();

      yield return null;

      _zoneManager.UnlockZones();
      _routeHelper.SetShopOnly();
    }
    void OnAfterShopPresentation()
    {
      CoopManager.I.access = CoopAccess.Unlocked;

      _dialogueHelper.OnAfterShopPresentation();
      _reminder.Disable();
      _callboardBody.Disable();
      _chu.Idle();
      _wolf.SetState(NFL_WolfState.Guide);
      _car.Init(LND_CarState.IsWorking);
      _repairBox.Init(LND_RepairBoxState.Go);

      _zoneManager.UnlockZones();
      _routeHelper.SetAllWithoutCallboard();
      _audioHelper.PlayDoorClose();
      _audioHelper.PlayRaceMusic();
      _beginnerAch.Trigger();
    }
    void OnCallboardPresentationStart()
    {
      _dialogueHelper.OnCallboardPresentation();
      // The presentation ends when the callboard is closed; see OnCallboardStateChanged.
      SubscribeCallboard();
      _callboardLight.DisableNeonSign();
      _bro.Lock();
      _chu.LookToLeft();
      _wolf.SetState(NFL_WolfState.Guide);
      _car.Init(LND_CarState.IsRepaired);
      _repairBox.Init(LND_RepairBoxState.None);

      _zoneManager.LockZones();

      var photo = TravelBook.TravelBookHelper.CapturePhoto(TravelBook.ContentName.NF_Photo_Landing, TravelBook.NPCName.NONE);
      _travelBookManager.UnlockPhoto(photo, true);
    }
    void OnCallboardPresentationEnd()
    {
      StartCoroutine(OnCallboardPresentationEndCoroutine());
    }
    IEnumerator OnCallboardPresentationEndCoroutine()
    {
      _reminder.ResetSkipCount();
      yield return null;

      _zoneManager.UnlockZones();
      _routeHelper.SetCallboardOnly();
      _zoneManager.ShowBacklight(ZoneName.World, _callboardBody.worldBacklight);
    }
    void OnAfterCallboardPresentation()
    {
      _dialogueHelper.OnAfterCallboardPresentation();
      _chu.Idle();
      _wolf.SetState(NFL_WolfState.Guide);
      _car.Init(LND_CarState.IsWorking);
      _repairBox.Init(LND_RepairBoxState.Go);

      _zoneManager.UnlockZones();
      _routeHelper.SetAll();
      _audioHelper.PlayDoorClose();
      _audioHelper.PlayRaceMusic();
    }
    // ===== Methods ========================================================= //

    protected override void StartRace()
    {
      _zoneManager.LockZones();
      _zoneManager.Disable();
      SetNextSceneState();
      MoveToRace();
    }

    /// <summary>
    /// Starting a race advances the presentation states. Either shop state leads to
    /// CallboardPresentation, and either callboard state leads to Usual. Usual, BeforeBoss and Boss
    /// stay as they are. Example: leaving in AfterShopPresentation makes the next landing visit
    /// open the callboard presentation.
    /// </summary>
    void SetNextSceneState()
    {
      var current = _sceneSave.sceneState.value;
      switch (current)
      {
        case NFL_SceneState.ShopPresentation:
        case NFL_SceneState.AfterShopPresentation:
        {
          _sceneSave.sceneState = NFL_SceneState.CallboardPresentation;
          break;
        }

        case NFL_SceneState.CallboardPresentation:
        case NFL_SceneState.AfterCallboardPresentation:
        {
          _sceneSave.sceneState = NFL_SceneState.Usual;
          break;
        }
      }
    }

    /// <summary>
    /// Confirming the task reminder opens the callboard instead of racing; declining starts the
    /// race at once.
    /// </summary>
    protected override void OnTaskReminderPopupConfirm()
    {
      _callboard.Open();
    }
    protected override void OnTaskReminderPopupDecline()
    {
      StartRace();
    }
    protected override void Subscribe()
    {
      base.Subscribe();
      LND_CarManager.onGoodToGo += OnCarGoodToGo;
    }

    protected override void Unsubscribe()
    {
      base.Unsubscribe();
      // Handlers that were never added are also removed here; in C#, removing a delegate that is
      // not subscribed does nothing.
      UnsubscribeCallboard();
      LND_CarManager.onGoodToGo -= OnCarGoodToGo;
      SceneLoadManager.onSceneIsGoingToBeLoaded -= OnSceneIsGoingToBeLoaded;
    }
    void SubscribeCallboard()
    {
      LND_Callboard.onStateChanged += OnCallboardStateChanged;
    }
    void UnsubscribeCallboard()
    {
      LND_Callboard.onStateChanged -= OnCallboardStateChanged;
    }
    void OnCarGoodToGo()
    {
      ShowReminderOrStartRace();
    }
    void OnSceneIsGoingToBeLoaded(SceneName sceneName)
    {
      // Only a load of NFS during ShopPresentation advances the state; the race path is handled by
      // SetNextSceneState instead.
      if (SceneName.NFS == sceneName &&
        _sceneSave.sceneState.value == NFL_SceneState.ShopPresentation)
      {
        _sceneSave.sceneState = NFL_SceneState.AfterShopPresentation;
      }
    }
    void OnCallboardStateChanged(bool open)
    {
      // Opening is ignored. The first close finishes the presentation and unsubscribes, so later
      // open and close cycles have no effect.
      if (open == true) return;

      UnsubscribeCallboard();
      _sceneSave.sceneState = NFL_SceneState.AfterCallboardPresentation;
      UnlockNewShopItems();
      _wolf.PlayGuideIdleAnimation();
      _bro.Unlock();
      _chu.TurnFromLookToIdle();
      _car.SetState(LND_CarState.IsWorking);
      _repairBox.SetState(LND_RepairBoxState.Go);

      _zoneManager.UnlockZones();
      _routeHelper.SetAll();
      _dialogueHelper.OnCallboardPresentationEnd();
    }
  }
}
