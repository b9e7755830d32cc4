/*
 * Fades the dipper's particle emission in and out with surface contact. A trigger counts
 * overlapping "Surface"-tagged colliders. Whenever the component is enabled and the count is above
 * zero, a tween raises a shared factor toward 1; otherwise it lowers the factor toward 0. Every
 * tween step rescales each particle system's rate-over-distance from the value read in Awake. The
 * state property switches the trigger collider itself.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

#pragma warning disable 649

public class GFB_DipperParticlesController : MonoBehaviour
{
    /// <summary>
    /// Factor units per second: rising from 0 to 1 at 0.5 takes 2 s, and falling back at 1.5 takes
    /// about 0.67 s.
    /// </summary>
    [SerializeField] private float _increaseSpeed = 0.5f;
    [SerializeField] private float _decreaseSpeed = 1.5f;

    [SerializeField] private Collider2D _trigger;
    [SerializeField] private ParticleSystem[] _particles;

    private ParticleSystem.EmissionModule[] _emissions;
    private float[] _emissionMaxRates;

    private float _emissionRateFactor;
    /// <summary>
    /// Counted even while disabled, so OnEnable can resume emission for contacts that began in the
    /// meantime.
    /// </summary>
    private int _contactCounter;
    private bool _emissionState;

    private const float kMinFactor = 0f;
    private const float kMaxFactor = 1f;

    private Tween _tween;

    #region Properties

    public bool state
    {
        get
        {
            return _trigger.enabled;
        }
        set
        {
            _trigger.enabled = value;
        }
    }

    private bool emission
    {
        set
        {
            // Repeating the current request is ignored, so a running tween is neither restarted
            // nor retimed.
            if (_emissionState != value)
            {
                _emissionState = value;

                var kEndFactor = 0f;
                var kSpeed = _decreaseSpeed;
                if (_emissionState)
                {
                    kEndFactor = 1f;
                    kSpeed = _increaseSpeed;
                }

                ChangeEmissionRates(kEndFactor, kSpeed);
            }
        }
    }

    #endregion Properties

    // MonoBehaviour: ----------------------------------------

    private void Awake()
    {
        var length = _particles.Length;
        _emissions = new ParticleSystem.EmissionModule[length];
        _emissionMaxRates = new float[length];

        for (int i = 0; i < length; ++i)
        {
            var emission = _particles[i].emission;
            _emissions[i] = emission;
            _emissionMaxRates[i] = emission.rateOverDistanceMultiplier;
        }
    }

    private void OnEnable()
    {
        emission = _contactCounter > 0;
    }

    private void OnDisable()
    {
        emission = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Surface"))
        {
            ++_contactCounter;

            if (enabled)
                emission = _contactCounter > 0;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Surface"))
        {
            --_contactCounter;

            if (enabled)
                emission = _contactCounter > 0;
        }
    }

    // ---------------

    private void ChangeEmissionRates(float endRateFactor, float speed)
    {
        // We don't divide to zero here since speed is always bigger than zero (by design).
        var duration = Mathf.Abs(endRateFactor - _emissionRateFactor) / speed;

        // Killing the old tween lets a reversal start from the current factor. Rising from 0.4 at
        // speed 0.5 then lasts (1 - 0.4) / 0.5 = 1.2 s.
        TweenUtility.KillSafe(_tween);
        _tween = DOTween.To(() => _emissionRateFactor, x =>
        {
            _emissionRateFactor = x;
            UpdateEmissionRates();
        }, endRateFactor, duration);
        // Modules switch on at once when rising, so particles appear while the rate grows. When
        // falling, they switch off only after the rate has reached zero.
        if (0f < endRateFactor)
        {
            SetEmissionStates(true);
        }
        else
        {
            _tween.OnComplete(() => SetEmissionStates(false));
        }
    }

    private void UpdateEmissionRates()
    {
        for (int i = 0, length = _emissionMaxRates.Length; i < length; ++i)
        {
            // EmissionModule is a struct that refers to its particle system, so writing through
            // this copy still changes the system.
            var e = _emissions[i];
            e.rateOverDistanceMultiplier = _emissionMaxRates[i] * _emissionRateFactor;
        }
    }

    private void SetEmissionStates(bool state)
    {
        for (int i = 0, length = _emissions.Length; i < length; ++i)
            _emissions[i].enabled = state;
    }
}
