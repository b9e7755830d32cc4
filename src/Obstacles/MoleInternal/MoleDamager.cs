/*
 * Slides a damaging object along the ground and then makes it appear where it can be hit. Init
 * stores the hit callback. Reinit returns the object to idle at its local origin with its collider
 * off. Run starts a coroutine that moves it forward over a distance while snapping it to the
 * surface, then calls Appear to enable the collider and trigger the appear animation. A vehicle
 * body entering the collider invokes the callback. Vehicle bodies, bumpers and goats all play the
 * hit effects once the object has appeared.
 */
using System;
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

namespace Obstacles.MoleInternal
{
  [ExecuteInEditMode]
  public class MoleDamager : MonoBehaviour, IVehicleDamager
  {
    private static readonly int kAppearTriggerHash = Animator.StringToHash("Appear");
    private static readonly int kIdleStateHash = Animator.StringToHash("Idle");

    Transform IVehicleDamager.transform
    {
      get { return transform; }
    }

    public DamagerType damagerType
    {
      get { return DamagerType.Mole; }
    }

    public DamagerGroup damagerGroup
    {
      get { return DamagerGroup.Single; }
    }

    [SerializeField]
    private Collider2D _collider;
    [SerializeField]
    private Animator _animator;
    [Header("Audio")]
    [SerializeField]
    private AudioSource _hitAudio;
    [SerializeField]
    private AudioSource _trailAudio;
    [SerializeField]
    private AudioSource _appearanceAudio;
    [SerializeField, Header("Particles")]
    private ParticleSystem _trailParticles;
    [SerializeField]
    private ParticleSystem _hitParticles;

    private Action _onVehicleHit;
    private Transform _transform;
    private Coroutine _runCoroutine;
    /// <summary>
    /// Set only by Appear and cleared by Reinit. Hit returns early while it is false.
    /// </summary>
    private bool _hasAppeared;

    private void OnTriggerEnter2D(Collider2D other)
    {
      switch (GetHitType(other))
      {
        case HitType.None:
          break;
        case HitType.Unsafe:
          Hit();
          DelegateUtility.InvokeSafe(_onVehicleHit);
          break;
        case HitType.Safe:
          Hit();
          break;
        default:
          break;
      }
    }

    public virtual void Init(Action onVehicleHit)
    {
      _onVehicleHit = onVehicleHit;

      _transform = transform;
    }

    public void Reinit()
    {
      _hasAppeared = false;

      _collider.enabled = false;

      // Puts the animator back to the idle state so an earlier appearance does not carry over.
      AnimatorUtility.PlayDefaults(_animator, kIdleStateHash);

      _hitParticles.Stop();

      _transform.localPosition = Vector3.zero;

      CoroutineUtility.StopCoroutineSafe(this, ref _runCoroutine);
    }

    /// <summary>
    /// Run does not stop an earlier run coroutine; Reinit does that.
    /// </summary>
    public virtual void Run(float speed, float distance, float startOffset)
    {
      _runCoroutine = StartCoroutine(RunCoroutine(speed, distance, startOffset));
    }

    private IEnumerator RunCoroutine(float speed, float distance, float startOffset)
    {
      _trailParticles.Play();
      _trailAudio.Play();

      // Distance is measured along world x from the current position plus startOffset. E.g. at x 2
      // with offset 1 and distance 5, the object travels from 3 to 8.
      Vector2 point = _transform.position;

      float curPos = point.x + startOffset;
      float endPos = curPos + distance;

      while (curPos < endPos)
      {
        // Speed is in world units per second. The last step can overshoot endPos by up to one
        // frame's movement.
        curPos += speed * Time.deltaTime;
        point.x = curPos;
        // point is passed by ref to SurfaceHelper.Sample, which may change it before it is
        // applied.
        SurfaceHelper.Sample(ref point);
        _transform.position = point;
        yield return null;
      }

      Appear();
      _trailAudio.Stop();
      _trailParticles.Stop();
    }

    protected virtual void Hit()
    {
      if (!_hasAppeared)
      {
        return;
      }

      _collider.enabled = false;

      _hitAudio.Play();

      _hitParticles.Play();

      // Returns the animator to the idle state after the hit.
      _animator.Play(kIdleStateHash);
    }

    private void Appear()
    {
      _hasAppeared = true;

      _collider.enabled = true;

      _appearanceAudio.Play();

      _animator.SetTrigger(kAppearTriggerHash);
    }

    private enum HitType
    {
      Unsafe,
      Safe,
      None,
    }

    /// <summary>
    /// The tag decides the outcome. A vehicle body is Unsafe and also reaches the callback, bumper
    /// and goat are Safe and only play effects, and anything else is ignored.
    /// </summary>
    private static HitType GetHitType(Component component)
    {
      if (component.CompareTag("VehicleBody"))
      {
        return HitType.Unsafe;
      }
      
      if (component.CompareTag("Bumper") || component.CompareTag("Goat"))
      {
        return HitType.Safe;
      }

      return HitType.None;
    }
  }
}
