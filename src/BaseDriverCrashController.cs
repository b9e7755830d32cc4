/*
 * Handles a driver's crash after a subclass's Crash calls ThrowDriver. The throw controller
 * launches the body and returns its horizontal speed, and the first touch on a Surface-tagged
 * collider starts a slide. The slide cuts that speed linearly to zero over the configured
 * duration. During it, delayed actions stop the particles and audio and trigger the slowdown
 * animation; at the end the body is frozen and the state becomes Grounded. Init must run first: it
 * caches the owner, the throw controller and this object's components, and leaves the component
 * disabled, because enabled is the switch that lets a surface touch start the slide.
 */
using System.Collections;
using SC.Math;
using DALRITRO.Utilities;
using DG.Tweening;
using UnityEngine;

public abstract class BaseDriverCrashController : MonoBehaviour
{
    /// <summary>
    /// Result of PreSlide: the predicted x where the driver will stop. The implicit bool lets
    /// callers test it directly, and Default tests false until a slide has started.
    /// </summary>
    public struct SlideData
    {
        public bool isValid;
        public float stopMoment;

        public SlideData(float stopMoment)
        {
            this.isValid = true;
            this.stopMoment = stopMoment;
        }

        public static implicit operator bool(SlideData slideData) => slideData.isValid;

        public static readonly SlideData Default = new SlideData
        {
            isValid = false,

            stopMoment = float.MinValue,
        };
    }

    // consts

    private const float kHugeDrag = 64000f;

    private static readonly int kRideFlySpinSlowdownHash = Animator.StringToHash("RideSpinSlowdown");
    private static readonly int kRideFlySpinHash = Animator.StringToHash("RideSpin");

    // cache

    protected BaseDriverController _owner;
    protected BaseDriverCrashThrowController _throwController;
    protected WunderCamera _camera;

    protected Rigidbody2D _rigidBody;
    protected Collider2D _collider;

    protected ParticleSystem[] _slideParticles;

    // properties

    public DriverState state
    {
        get => _state;
        set => _state = value;
    }

    public ParticleSystem[] slideParticles { set => _slideParticles = value; }

    public SlideData slideData => _slideData;

    // states

    protected DriverState _state;

    protected SlideData _slideData = SlideData.Default;

    /// <summary>
    /// Horizontal velocity read back from the throw controller when the driver is thrown; it
    /// becomes the slide's start speed.
    /// </summary>
    protected float _throwSpeed;

    /// <summary>
    /// Set on the first valid surface contact, so later trigger entries never start a second slide.
    /// </summary>
    protected bool _isTriggered;

    // methods

    public abstract void Crash();

    public virtual void Init(BaseDriverController owner, BaseDriverCrashThrowController throwController)
    {
        _owner = owner;
        _throwController = throwController;

        _state = DriverState.Drive;

        // Starting disabled makes OnTriggerEnter2D ignore surfaces until ThrowDriver enables the
        // component.
        enabled = false;

        CaptureComponents();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // All three must hold: no slide has started yet, the driver has been thrown (enabled), and
        // the collider is tagged Surface.
        var isValid = true
        && !_isTriggered
        && enabled
        && collider.CompareTag("Surface");

        if (isValid)
        {
            StartSlide();
            PlaySlideEffects();

            _owner.animator.SetTrigger(kRideFlySpinHash);
            _owner.rigidBody.gravityScale = 1f;

            _isTriggered = true;
        }
    }

    protected void ThrowDriver()
    {
        // Turning the component on is what arms the surface check in OnTriggerEnter2D.
        enabled = true;

        _state = DriverState.Flyout;

        _rigidBody.simulated = true;
        // The value returned is the owner body's x velocity right after the launch velocity is
        // set.
        _throwSpeed = _throwController.ThrowDriver();
    }

    protected virtual IEnumerator SlideCoroutine(float startSpeed, float duration)
    {
        var rigidBody = _owner.rigidBody;
        var time = 0f;

        // Uses <= so the body gets at least one frame even for a zero duration. Example:
        // startSpeed 8 over 2 s gives x speed 6 at 0.5 s and 4 at 1 s. Only x is overwritten, so
        // gravity still acts on y.
        while (time <= duration)
        {
            var speed = MathExt.LerpClamp(time, 0f, duration, startSpeed, 0f);

            var velocity = rigidBody.velocity;
            velocity.x = speed;

            rigidBody.velocity = velocity;

            time += Time.deltaTime;
            yield return null;
        }

        // Freeze takes over after the last lerped frame so the body stays where the slide ended.
        Freeze();
        _state = DriverState.Grounded;
    }

    private void PreSlide(float startSpeed, float duration)
    {
        // Under a linear slowdown the distance is the triangle area, half of duration times start
        // speed; 8 units/s over 2 s predicts a stop 8 units ahead of the current x.
        var offset = duration * startSpeed * 0.5f;
        var value = _owner.transform.position.x + offset;

        _slideData = new SlideData(value);
    }

    private void StartSlide()
    {
        var config = _owner.flyoutConfig;
        var duration = config.slideDuration;
        var endSlowdownDelay = config.slideSlowdownDelay;
        var endParticlesDelay = config.slideParticlesStopDelay;

        // Runs before the coroutine starts, so slideData already holds the predicted stop from the
        // first slide frame.
        PreSlide(_throwSpeed, duration);

        StartCoroutine(SlideCoroutine(_throwSpeed, duration));

        // Both delays count from the slide start, so each config value means how long before the
        // slide's end the action fires; duration 2 with a particle stop delay of 0.5 stops
        // particles at 1.5 s.
        var particleStopDelay = duration - endParticlesDelay;
        StartCoroutine(CoroutineUtility.DelayedAction(StopSlideEffects, particleStopDelay));

        var slowdownDelay = duration - endSlowdownDelay;
        StartCoroutine(CoroutineUtility.DelayedAction(Slowdown, slowdownDelay));
    }

    private void Slowdown()
    {
        var ownerAnimator = _owner.animator;

        ownerAnimator.SetTrigger(kRideFlySpinSlowdownHash);

        // Disabling the component does not halt the slide coroutine, because Unity coroutines keep
        // running on a disabled MonoBehaviour.
        enabled = false;
    }

    private void Freeze()
    {
        // Sleep lasts only until something wakes the body; the huge drag keeps it from drifting
        // after that.
        _owner.rigidBody.drag = kHugeDrag;
        _owner.rigidBody.Sleep();
    }

    private void PlaySlideEffects()
    {
        var particlesCount = _slideParticles.Length;
        for (int i = 0; i < particlesCount; i++)
        {
            var particle = _slideParticles[i];
            particle.Play();
        }

        var fadeDuration = _owner.flyoutConfig.slideAudioFadeInDuration;

        var audio = _owner.slideAudio;
        var volume = audio.volume;

        AudioSourceUtility.FadeIn(audio, fadeDuration, volume, 0f);
    }

    private void StopSlideEffects()
    {
        var particlesCount = _slideParticles.Length;
        for (int i = 0; i < particlesCount; i++)
        {
            var particle = _slideParticles[i];
            // StopEmitting lets particles already emitted finish their life, and true applies the
            // stop to child systems as well.
            particle.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        var fadeDuration = _owner.flyoutConfig.slideAudioFadeOutDuration;
        AudioSourceUtility.FadeOut(_owner.slideAudio, fadeDuration, 0f);
    }

    private void CaptureComponents()
    {
        _camera = BaseRaceManager.I.camera;
        _collider = GetComponent<Collider2D>();
        _rigidBody = GetComponent<Rigidbody2D>();

        // This object's body stays out of the simulation until ThrowDriver switches it on.
        _rigidBody.simulated = false;
    }
}
