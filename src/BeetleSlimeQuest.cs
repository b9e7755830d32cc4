/*
 * A pooled quest obstacle: a beetle that walks sideways in a random direction. The player's
 * vehicle can squash it by coming down onto it, or knock it into a hide-and-hop with the vehicle
 * body or bumper. OnInstantiate caches the race vehicle and the pass trigger's local position, and
 * wires the squash trigger's callback. OnPop re-arms the damager, animator, squash trigger and
 * body, and OnSpawn starts the walk. OnPush stops the walk and undoes the direction mirroring. A
 * squash plays effects, sends a toxic snowface excitation to the vehicle and performs the quest at
 * most once per pop.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using System.Collections;
using TravelBook;
using UnityEngine;

public class BeetleSlimeQuest : BaseQuestObstacle, IVehicleDamager
{
  /// <summary>
  /// State hashes are computed once, so each Play call skips string hashing.
  /// </summary>
  private static readonly int kHideStateHash = Animator.StringToHash("Hide");
  private static readonly int kWalkStateHash = Animator.StringToHash("Walk");

  /// <summary>
  /// Value passed to the vehicle on a squash; it carries only the Toxic snowface type.
  /// </summary>
  private struct BeetleSlimeSnowface : ISnowfaceExciter
  {
    public SnowfaceType snowfaceType => SnowfaceType.Toxic;
  }

  [SerializeField] private Animator _animator = null;
  [SerializeField] private GameObject _body = null;

  [SerializeField] private BeetleSlimeQuestPreset _preset = null;

  [SerializeField] private Collider2D _damager = null;
  [SerializeField] private BeetleSlimeSquashTrigger _squashTrigger = null;

  [SerializeField] private ParticleSystem _squashParticles = null;
  [SerializeField] private AudioSource _squashAudio = null;
  [SerializeField] private AudioSource _bumperHitAudio = null;

  private BeetleSlimeSnowface _snowfaceExciter;
  private BaseVehicleController _vehicle;
  private Coroutine _moveCoroutine;
  private Vector3 _defaultPassTriggerPos;
  private Transform _passTriggerTransform;
  /// <summary>
  /// Loop flag for MoveCoroutine; clearing it ends the coroutine at its next frame.
  /// </summary>
  private bool _isMoving;
  /// <summary>
  /// Guards Perform so the photo unlock and base completion run at most once between pops; OnPop
  /// resets it.
  /// </summary>
  private bool _isPerformed;

  public override QuestName questName => QuestName.KC_BeetleSlime;

  Transform IVehicleDamager.transform => transform;
  public DamagerType damagerType => DamagerType.SlimedBug;
  public DamagerGroup damagerGroup => DamagerGroup.Single;

  public override void OnInstantiate()
  {
    base.OnInstantiate();

    CaptureVehicle();

    CapturePassTrigger();
    InitVehicleTrigger();
  }

  private void InitVehicleTrigger()
  {
    _squashTrigger.Init(OnSquashTrigger);
  }

  private void CapturePassTrigger()
  {
    _passTriggerTransform = _passTrigger.transform;
    // Kept so OnPush can undo the X reflection that Move applies for leftward walks.
    _defaultPassTriggerPos = _passTriggerTransform.localPosition;
  }

  public override void OnSpawn(Vector2 point)
  {
    base.OnSpawn(point);

    Move();
  }

  public override void OnPop()
  {
    base.OnPop();

    _animator.enabled = true;

    _damager.enabled = true;
    _squashTrigger.state = true;

    _isPerformed = false;

    _body.SetActive(true);
  }

  public override void OnPush()
  {
    base.OnPush();

    _isMoving = false;

    _damager.enabled = false;

    _animator.enabled = false;

    _squashTrigger.state = false;

    // Resets scale after a possible FlipX from a leftward Move, so a pooled instance starts the
    // next spawn from unit scale.
    _transform.localScale = Vector3.one;

    _passTriggerTransform.localPosition = _defaultPassTriggerPos;

    _body.SetActive(false);

    // Stops a walk that is still running when the beetle returns to the pool.
    this.StopCoroutineSafe(ref _moveCoroutine);
  }

  private void CaptureVehicle()
  {
    _vehicle = UnitySemiSingleton<BaseRaceManager>.I.vehicle;
  }

  private void OnSquashTrigger()
  {
    float squashThreshold = _preset.squashVerticalVelTreshold;
    // The trigger is disarmed before the check, so only the first contact decides. With a
    // threshold of -2, a vehicle at velocity.y -3 squashes the beetle (-3 <= -2). One at
    // velocity.y 0.5 does not, and it gets no second try.
    _squashTrigger.state = false;

    if (_vehicle.velocity.y <= squashThreshold)
      Squash();
  }

  private void Move()
  {
    // GetLucky with the preset ratio chooses left. A leftward walk negates the speed, mirrors the
    // transform and reflects the pass trigger's local X, so a trigger at x 1.5 moves to -1.5.
    bool leftMove = RandomUtility.GetLucky(_preset.leftVsRightMoveDirRatio);
    float moveSpeed = _preset.moveSpeed;

    if (leftMove)
    {
      moveSpeed *= -1.0f;

      _transform.FlipX();

      _passTriggerTransform.ReplaceLocalX(-_passTriggerTransform.localPosition.x);
    }

    PlayWalkAnimation();

    _moveCoroutine = StartCoroutine(MoveCoroutine(moveSpeed));
  }

  /// <summary>
  /// Touching the vehicle body or bumper makes the beetle hide and hop instead of being squashed;
  /// only the bumper plays its hit sound.
  /// </summary>
  private void OnTriggerEnter2D(Collider2D other)
  {
    if (other.CompareTag("VehicleBody"))
    {
      Hit();
    }
    else if (other.CompareTag("Bumper"))
    {
      Hit();
      _bumperHitAudio.Play();
    }
  }

  private void StopMove()
  {
    _isMoving = false;
  }

  private IEnumerator MoveCoroutine(float speed)
  {
    _isMoving = true;
    // Each frame x advances by speed * deltaTime, so speed -2 at 0.02 s moves 0.04 left. The new
    // point is applied only when SurfaceHelper.Sample returns true; otherwise the beetle holds its
    // position that frame.
    while (_isMoving)
    {
      Vector2 point = _transform.position;
      point.x += speed * Time.deltaTime;

      if (SurfaceHelper.Sample(ref point, true))
        _transform.position = point;

      yield return null;
    }
  }

  private void Hit()
  {
    // Both colliders go off, so a hit beetle can no longer deal damage or be squashed.
    _damager.enabled = false;
    _squashTrigger.state = false;
    StopMove();

    PlayHideAnimation();

    Jump();
  }

  private void PlayHideAnimation()
  {
    _animator.Play(kHideStateHash);
  }

  private void PlayWalkAnimation()
  {
    _animator.Play(kWalkStateHash);
  }

  private void Squash()
  {
    _damager.enabled = false;

    _body.SetActive(false);

    _squashParticles.Play();
    _squashAudio.Play();

    StopMove();

    ExciteSnowface();

    Perform();
  }

  public override void Perform()
  {
    // Squash and any external caller share this guard, so the photo unlock and base completion
    // happen at most once per pop.
    if (_isPerformed) return;
    _isPerformed = true;

    TravelBookManager.I.UnlockPhoto(ContentName.KC_Photo_Beetle, false);

    base.Perform();
  }

  private void Jump()
  {
    // The hop rises by jumpHeight from the current local Y over jumpDuration using the preset
    // curve, so y 0.3 with height 1.2 tweens to 1.5.
    float targetY = _transform.localPosition.y + _preset.jumpHeight;
    _transform.DOLocalMoveY(targetY, _preset.jumpDuration).SetEase(_preset.jumpCurve);
  }

  private void ExciteSnowface()
  {
    _vehicle.ExciteSnowface(_snowfaceExciter);
  }
}
