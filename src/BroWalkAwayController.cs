/*
 * Plays the sequence in which the second rider stands up and walks off. Run waits for any playing
 * dialogue and marks the rider's crash controller Unavailable. It then fires the stand-up trigger,
 * optionally plays a dialogue, and waits until an animator state machine behaviour reports the
 * stand-up. Finally it walks the rider to x = 0 and sets Grounded on arrival. Callers can yield on
 * wait until the sequence is done.
 */
using System.Collections;
using UnityEngine;

public class BroWalkAwayController : MonoBehaviour
{
  private const float kAwayXPosition = 0f;

  public class Wait : CustomYieldInstruction
  {
    BroWalkAwayController _owner;
    
    public Wait(BroWalkAwayController owner)
    {
      _owner = owner;
    }

    public override bool keepWaiting
    {
      get
      {
        return !_owner._isDone;
      }
    }
  }

  [SerializeField]
  private Animator _animator;

  [SerializeField]
  private Race.BroWalkManager _walkManager;

  private Wait _wait;

  private RaceDialoguePlayer _dialoguePlayer;

  private bool _hasStandUp;
  
  /// <summary>
  /// Starts true, so yielding on wait before any Run returns at once. It is set back to true when
  /// the walk starts, not when it ends.
  /// </summary>
  private bool _isDone = true;

  private BaseDriverCrashController _broCrashController;

  private static readonly int kStandUpTriggerHash = Animator.StringToHash("RideStandup");

  protected BroWalkAwayController()
  {
    _wait = new Wait(this);
  }

  public Wait wait
  {
    get
    {
      return _wait;
    }
  }

  private void Start()
  {
    InitStateMachineBehaviour();
  }

  public void Init()
  {
    _dialoguePlayer = DALRITRO.Utilities.UnitySemiSingleton<BaseRaceManager>.I.dialoguePlayer;
    _walkManager.Init();
  }

  private void InitStateMachineBehaviour()
  {
    var hasStandUpBehaviour = _animator.GetBehaviour<Race.BroStandUpReadyStateMachineBehaviour>();

    if(hasStandUpBehaviour)
      hasStandUpBehaviour.Init(OnStandUp);
  }

  private void OnStandUp()
  {
    _hasStandUp = true;
  }

  public void Run(Dialogue dialogue)
  {
    if(BroManager.I.state == BroState.Active)
      StartCoroutine(RunCoroutine(dialogue));
  }

  private IEnumerator RunCoroutine(Dialogue dialogue)
  {
    _isDone = false;

    yield return _dialoguePlayer.wait;

    SetCrashControllerState(DriverState.Unavailable);

    _hasStandUp = false;
    StandUp();

    if(dialogue != null)
    {
      _dialoguePlayer.Play(dialogue);
      yield return _dialoguePlayer.wait;
    }

    // Only the OnStandUp callback from the state machine behaviour sets this flag, and it is reset
    // just before the trigger fires.
    while(!_hasStandUp)
    {
      yield return null;
    }

    WalkAway();

    _isDone = true;
  }

  private void StandUp()
  {
    _animator.SetTrigger(kStandUpTriggerHash);
  }

  private void WalkAway()
  {
    _walkManager.WalkTo(kAwayXPosition, () =>
    {
      SetCrashControllerState(DriverState.Grounded);
    });
  }

  private void SetCrashControllerState(DriverState state)
  {
    // The controller is looked up on first use and then cached.
    if(null == _broCrashController)
      _broCrashController = DALRITRO.Utilities.UnitySemiSingleton<BaseRaceManager>.I.vehicle.broDriver.crashController;

    _broCrashController.state = state;
  }
}
