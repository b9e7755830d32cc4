/*
 * Sets up the FBL landing scene from the saved scene state and runs the arrival sequence. During
 * Arrival the chu pulls the car, the bro and the zones are locked, and the arrival dialogue waits
 * for the car manager's onBroken event. The bound ArrivalEnd dialogue event then switches the
 * saved state to Usual and unlocks everything. In the Usual state, setup depends on which scene
 * the player came from. When the car manager raises onGoodToGo, the zones are locked and the race
 * starts.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
public class FBL_Manager : LND_Manager<FBL_Manager>
{
    [Header("FBL")]
    [SerializeField]
    private FBL_ChuManager _chu;

    [SerializeField]
    private FBL_RepairBox _repairBox;

    [SerializeField]
    private FBL_WorldRouteHelper _routeHelper;

    [SerializeField]
    private FBL_DialogueServerHelper _dialogueHelper;

    [SerializeField]
    private FBL_DialogueEventContainer _eventContainer;

    [SerializeField]
    private FBL_AudioHelper _audioHelper;



    /// <summary>
    /// The landing section of the active save slot. SetSceneState reads it, and the arrival-end
    /// coroutine changes its state to Usual.
    /// </summary>
    SlotBiomeData.PersistentBiomeData.FB.Landing _sceneSave;



    protected override void InitLanding()
    {
        base.InitLanding();

        // Save data must be captured first, because SetSceneState reads _sceneSave.
        CaptureSaveData();
        _chu.Init();
        _bro.Init();
        _routeHelper.SetAll();
        InitDiaglogues(); // dialogue initialization should be done before scene setting
        SetSceneState();
        _reminder.Disable();
    }

    void CaptureSaveData()
    {
        _sceneSave = _saveSlot.persistentBiomeData.fb.landing;
    }

    protected override void InitDiaglogues()
    {
        base.InitDiaglogues();

        var player = _dialogueManager.player;

        // Binds the dialogue events through the dialogue player, so the arrival dialogue can end
        // the arrival sequence and trigger the chu's turn-and-talk animation.
        _eventContainer.Bind(
            player,
            FBL_EventName.ArrivalEnd,
            OnArrivalDialogueEnd
        );

        _eventContainer.Bind(
            player,
            FBL_EventName.ChuTurnToLeftAndTalk,
            _chu.TurnToLeftAndTalk
        );
    }

    protected override void InitPetInventory()
    {
        var petInventory = LND_PetInventory.I;
        // The pet inventory and the tame pet manager may be absent; each is initialised only when
        // present, and the pet manager only when the inventory is present too.
        if (null != petInventory)
        {
            petInventory.Init(_zoneManager);

            if (null != _tamePetManager)
            {
                _tamePetManager.Init();
            }
        }
    }

    protected override void InitMailbox()
    {
        // do nothing
    }

    void SetSceneState()
    {
        // Unknown state values fall through to the Usual setup.
        switch (_sceneSave.sceneState.value)
        {
            case FBL_SceneState.Arrival:
                OnArrival();
                break;

            case FBL_SceneState.Usual:
            default:
                OnUsual();
                break;
        }
    }

    void OnUsual()
    {
        _zoneManager.UnlockZones();

        // Coming from FBS shows the car already in place with the door closing. Any other previous
        // scene replays the car being pulled in, with the repair box waiting.
        switch (_prevSceneName)
        {
            case SceneName.FBS:
                _chu.Idle();
                _car.Init();
                _repairBox.Init();
                _audioHelper.PlayDoorClose();
                break;

            default:
                _chu.Pull();
                _car.Init(LND_CarState.IsBeingPulled);
                _repairBox.Init(LND_RepairBoxState.Wait);
                break;
        }
    }

    void OnArrival()
    {
        UnlockMissedTravelBookContentsOnArrival();
        // The arrival dialogue starts only when the car manager reports onBroken. Unsubscribe
        // removes this handler too, and removing a handler that was never added is a no-op.
        LND_CarManager.onBroken += OnArrivalDialogueStart;
        _chu.Pull();
        _bro.Lock();
        _car.Init(LND_CarState.IsBeingPulled);
        _repairBox.Init(LND_RepairBoxState.Wait);
        _zoneManager.LockZones();
        _audioHelper.PlayArrival();
        _questManager.SelectBossQuest();
    }

    void OnArrivalDialogueStart()
    {
        _dialogueHelper.OnArrival();
    }

    void OnArrivalDialogueEnd()
    {
        StartCoroutine(OnArrivalDialogueEndCoroutine());
    }

    IEnumerator OnArrivalDialogueEndCoroutine()
    {
        // Once this state is saved, later loads take the Usual path instead of replaying the
        // arrival.
        _sceneSave.sceneState = FBL_SceneState.Usual;
        _chu.TurnFromLookToIdle();
        _bro.Unlock();
        _repairBox.SetState(LND_RepairBoxState.Repair);

        // wait a frame to prevent player from opening zone map
        yield return null;

        _zoneManager.UnlockZones();
    }

    protected override void StartRace()
    {
        // Zones are locked and disabled before leaving, so the zone map cannot open during the
        // move to the race.
        _zoneManager.LockZones();
        _zoneManager.Disable();
        MoveToRace();
    }



    void OnCarGoodToGo()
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

        LND_CarManager.onGoodToGo -= OnCarGoodToGo;
        LND_CarManager.onBroken   -= OnArrivalDialogueStart;
    }
}
}
