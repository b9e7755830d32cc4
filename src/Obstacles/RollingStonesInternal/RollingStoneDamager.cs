/*
 * Pooled stone that rolls left along the ground in hops and damages vehicles. OnInstantiate caches
 * components and connects the separate vehicle trigger to OnHit. Init stores the callbacks, the
 * preset and a ground-only contact filter. Spawn places and scales the stone and derives its
 * particle rate, hop height and jump values from its size, and Run starts the rolling coroutine. A
 * vehicle body touching the main collider disables it, plays the hit sound and reports a hit.
 * Through the trigger, a vehicle makes the stone jump and a goat makes it self-destruct. OnPush
 * stops all motion and deactivates the stone.
 */
using UnityEngine;
using DALRITRO.Utilities;
using System.Collections;
using DG.Tweening;

namespace Obstacles.RollingStonesInternal
{
  public class RollingStoneDamager : Poolable<RollingStoneDamager>, IVehicleDamager
  {
    public const float kSize = 0.22f;
    /// <summary>
    /// Ground is searched for up to this far below the stone.
    /// </summary>
    private const float kRaycastDistance = 15f;

    private static readonly Vector2 kRaycastDirection = Vector2.down;
    private static readonly int kRollStateHash = Animator.StringToHash("Roll");
    private static readonly int kDestructTriggerHash = Animator.StringToHash("Destruct");

    Transform IVehicleDamager.transform
    {
      get { return transform; }
    }

    public DamagerType damagerType
    {
      get { return DamagerType.RollingStone; }
    }

    public DamagerGroup damagerGroup
    {
      get { return DamagerGroup.Single; }
    }

    [SerializeField]
    private Collider2D _collider;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private RollingStoneVehicleTrigger _vehicleTrigger;

    [SerializeField]
    private ParticleSystem _particleSystem;

    [Header("Audio")]
    [SerializeField]
    private BaseAudioClipPlayer _hitAudio;

    private System.Action _onVehicleHit;
    private System.Action _onSelfDestruction;

    private RollingStonesObstaclePreset _preset;

    private GameObject _gameObject;
    private Transform _transform;
    private ContactFilter2D _contactFilter;
    private Coroutine _runCoroutine;
    private Tween _jumpTween;
    /// <summary>
    /// Peak hop height above the ground, set from size in Spawn.
    /// </summary>
    private float _hopOffset;

    private bool _isJumping;
    private bool _isRunning;

    private float _jumpForce;
    private float _jumpDuration;

    private void OnTriggerEnter2D(Collider2D other)
    {
      if (other.CompareTag("VehicleBody"))
      {
        Hit();
        DelegateUtility.InvokeSafe(_onVehicleHit);
      }
    }

    public override void OnPop()
    {
      _animator.enabled = true;

      _vehicleTrigger.state = true;

      // Reset on every pop so a reused stone can jump again, whatever happened to its last jump.
      _isJumping = false;

      _gameObject.SetActive(true);
    }

    public override void OnPush()
    {
      _vehicleTrigger.state = false;

      TweenUtility.KillSafe(_jumpTween, false);

      CoroutineUtility.StopCoroutineSafe(this, ref _runCoroutine);

      AnimatorUtility.PlayDefaults(_animator, kRollStateHash);

      _gameObject.SetActive(false);
    }

    public override void OnInstantiate()
    {
      base.OnInstantiate();

      _gameObject = gameObject;
      _transform = transform;

      _vehicleTrigger.Init(OnHit);
    }

    public void Init(System.Action onVehicleHit, System.Action onSelfDestruction, RollingStonesObstaclePreset preset)
    {
      _onVehicleHit = onVehicleHit;
      _onSelfDestruction = onSelfDestruction;
      _preset = preset;

      _contactFilter = new ContactFilter2D();
      _contactFilter.SetLayerMask(SmartTagsAndLayers.Layers.Ground.Mask);
    }

    public virtual void Spawn(Vector2 position, float size)
    {
      _transform.localPosition = position;
      _transform.localScale = new Vector3(size, size, 1f);

      _collider.enabled = true;

      // Maps size into 0 to 1 across the preset range. E.g. a range of 0.5 to 1.5 and size 1.0
      // give 0.5.
      float normalisedSize = Mathf.InverseLerp(_preset.sizeRange.min, _preset.sizeRange.max, size);
      AdjustParticlesEmission(normalisedSize);
      AdjustHopOffset(normalisedSize);
      AdjustHitJump(size);
    }

    public void DisableVehicleDamager()
    {
      _collider.enabled = false;
    }

    public void DisableVehicleTrigger()
    {
      _vehicleTrigger.state = false;
    }

    public void Run()
    {
      // Run starts a coroutine only while this field is null. A repeat call just restarts the roll
      // animation.
      if (null == _runCoroutine)
      {
        _runCoroutine = StartCoroutine(RunCoroutine());
      }

      PlayRunAnimation();
    }

    private void AdjustParticlesEmission(float normalisedSize)
    {
      // Bigger stones emit more. E.g. normalised 0.5 gives 75 + 0.5 * 325 = 237.5 particles per
      // second.
      float rateOverTime = Mathf.Lerp(75f, 400f, normalisedSize);
      ParticleSystem.EmissionModule emission = _particleSystem.emission;
      emission.rateOverTime = rateOverTime;
    }

    private void AdjustHitJump(float size)
    {
      float minSize = _preset.sizeRange.min;
      float unitForce = _preset.hitJumpData.force;
      float unitDuration = _preset.hitJumpData.duration;
      // Force falls as size grows and equals twice the unit force at the minimum size. E.g. min
      // 0.5, unit force 2 and size 1 give 0.5 * 2 / 1 * 2 = 2. Duration keeps the unit
      // duration-to-force ratio, so unit duration 0.6 stays 0.6 at force 2.
      _jumpForce = minSize * unitForce / size * 2f;
      _jumpDuration = unitDuration * _jumpForce / unitForce;
    }

    private void AdjustHopOffset(float normalisedSize)
    {
      // The smallest stones hop by the preset offset and the largest by 0.05. E.g. half-way
      // between them with an offset of 0.15 gives 0.1.
      _hopOffset = Mathf.Lerp(_preset.hopOffset, 0.05f, normalisedSize);
    }

    private void StopRun()
    {
      _isRunning = false;
    }

    private void PlayRunAnimation()
    {
      // Starting at a random normalised time keeps stones spawned together from animating in step.
      _animator.Play(kRollStateHash, -1, RandomUtility.fromZeroToOne);
    }

    private IEnumerator RunCoroutine()
    {
      _isRunning = true;

      // Random starting phase for the hop curve.
      float time = RandomUtility.fromZeroToOne;

      while (_isRunning)
      {
        float deltaTime = Time.deltaTime;
        Vector2 point = _transform.position;
        // Moves left by moveSpeed units per second, then snaps to the ground below the new x.
        point.x -= _preset.moveSpeed * deltaTime;

        bool isOnGround;
        // If no ground is found within range, the position is not applied, so the stone does not
        // advance this frame.
        if (SampleSurface(ref point, out isOnGround))
        {
          // hopSpeed is hop cycles per second. E.g. time 2.3 at hopSpeed 0.5 gives phase
          // Repeat(1.15, 1) = 0.15.
          float normalisedTime = Mathf.Repeat(time * _preset.hopSpeed, 1f);
          float verticalOffsetRatio = _preset.hopCurve.Evaluate(normalisedTime);
          float verticalOffset = Mathf.Lerp(0f, _hopOffset, verticalOffsetRatio);
          // The offset is added to the surface point, so the stone rests on the ground wherever
          // the curve evaluates to 0.
          point = new Vector3(point.x, point.y + verticalOffset);
          _transform.position = point;
        }

        if (isOnGround)
        {
          PlayStoneParticles();
        }

        time += deltaTime;

        yield return null;
      }
    }

    /// <summary>
    /// Preallocated buffer that each raycast fills; only its first entry is read.
    /// </summary>
    private RaycastHit2D[] _hits = new RaycastHit2D[8];

    private bool SampleSurface(ref Vector2 point, out bool isOnGround)
    {
      if (Physics2D.Raycast(point, kRaycastDirection, _contactFilter, _hits, kRaycastDistance) > 0)
      {
        RaycastHit2D hit = _hits[0];

        point = hit.point;

        // The ray starts at the stone's current height, so during a hop above this threshold Play
        // is not called. Particles already emitting are not stopped here.
        isOnGround = hit.distance < _preset.particlesTreshold;

        return true;
      }

      isOnGround = false;
      return false;
    }

    private void Hit()
    {
      _collider.enabled = false;
      _hitAudio.Play();
    }

    private void SelfDestruct()
    {
      _animator.SetTrigger(kDestructTriggerHash);

      StopRun();

      // Hit disables the main collider, so a self-destructed stone cannot damage a vehicle
      // afterwards.
      Hit();

      DelegateUtility.InvokeSafe(_onSelfDestruction);
    }

    private void Jump()
    {
      if (_isJumping)
      {
        return;
      }

      // Ends the rolling loop at its next check so the jump tween alone drives the position.
      _isRunning = false;

      _isJumping = true;

      Vector2 point = transform.position;
      // The landing target is the current position after SurfaceHelper.Sample has adjusted it.
      SurfaceHelper.Sample(ref point);

      // A single jump that rises by _jumpForce and lands on point over _jumpDuration, eased by the
      // preset curve.
      _jumpTween = _transform.DOJump(point, _jumpForce, 1, _jumpDuration)
        .SetEase(_preset.hitJumpData.curve)
        .OnUpdate(OnJumpUpdate)
        .OnComplete(OnJumpComplete);

      _hitAudio.Play();
    }

    private void OnJumpUpdate()
    {
      bool isOnGround;
      Vector2 point = _transform.position;
      // The sampled point is only used to decide on particles and is not applied, because the
      // tween controls the position.
      SampleSurface(ref point, out isOnGround);

      if (isOnGround)
      {
        PlayStoneParticles();
      }
    }

    private void OnJumpComplete()
    {
      _isJumping = false;
      // The animator stays off until OnPop enables it again.
      _animator.enabled = false;
    }

    /// <summary>
    /// true comes from a goat-tagged collider and false from a vehicle body, as sent by
    /// RollingStoneVehicleTrigger.
    /// </summary>
    private void OnHit(bool selfDestruct)
    {
      if (selfDestruct)
      {
        SelfDestruct();
      }
      else
      {
        Jump();
      }
    }

    private void PlayStoneParticles()
    {
      // Play is called only when the system is not already emitting, so per-frame calls do not
      // restart it.
      if (!_particleSystem.isEmitting)
      {
        _particleSystem.Play();
      }
    }
  }
}
