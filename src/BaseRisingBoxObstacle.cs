/*
 * A box that rises and then sways when the vehicle reaches its trigger, and breaks on contact.
 * Touching the vehicle body or its hero damager breaks the box, vibrates the device and marks the
 * pass as failed. Touching a bumper or goat only breaks it. Push disables everything and kills
 * both tweens, pop shows the object again, and spawn re-arms the body, damager and triggers.
 */
using DG.Tweening;
using Obstacles.RisingBoxInternal;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

public abstract class BaseRisingBoxObstacle : BaseUsualObstacle, IVehicleDamager
{
    /// <summary>
    /// Result of classifying a collider by tag in GetHitType; None means the contact is ignored.
    /// </summary>
    private enum HitType
    {
        Unsafe,
        Safe,
        None
    }
    /// <summary>
    /// The attribute keeps values that were serialized under the older field name.
    /// </summary>
    [SerializeField, FormerlySerializedAs("_collider")]
    protected Collider2D _damager;
    [SerializeField]
    protected ParticleSystem _particles;
    [SerializeField]
    protected AudioSource _collapse;
    [SerializeField]
    protected GameObject _body;
    [SerializeField]
    protected RisingBoxVehicleTrigger _trigger;
    [SerializeField]
    protected BaseVibrationPreset _vibrationPreset;
    [SerializeField]
    protected RisingBoxObstaclePreset _preset;
    [SerializeField]
    protected RisingBoxHeroDamager _heroDamager;

    protected GameObject _gameObject;

    /// <summary>
    /// Held so that OnPush can kill the rise and the endless swing when the box returns to the
    /// pool.
    /// </summary>
    protected Tween _riseTween;
    protected Tween _swingTween;
    public DamagerType damagerType
    {
        get { return DamagerType.RisingBox; }
    }

    public DamagerGroup damagerGroup
    {
        get { return DamagerGroup.Single; }
    }
    public override UsualObstacleType type { get { return UsualObstacleType.RisingBox; } }


    protected void OnTriggerEnter2D(Collider2D other)
    {
        switch (GetHitType(other))
        {
            case HitType.Unsafe:
                OnHeroDamage();
                break;
            case HitType.Safe:
                Explode();
                break;
        }
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _gameObject = gameObject;

        _trigger.Init(OnVehicleTrigger);
        _heroDamager.Init(OnHeroDamage);
    }

    public override void OnPush()
    {
        base.OnPush();

        _damager.enabled = false;
        _trigger.enabled = false;
        _heroDamager.state = false;

        _passTrigger.state = false;
        _gameObject.SetActive(false);

        // The swing loops forever, so it only ends when it is killed here.
        _riseTween.KillSafe(false);
        _swingTween.KillSafe(false);
    }

    public override void OnPop()
    {
        base.OnPop();

        _gameObject.SetActive(true);
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        _body.SetActive(true);

        _passTrigger.state = true;

        _heroDamager.state = true;
        _damager.enabled = true;
        _trigger.state = true;
    }

    /// <summary>
    /// Hides and disables the box and plays the break effects, but leaves the object active so the
    /// particles and sound can play out.
    /// </summary>
    protected virtual void Explode()
    {
        _trigger.state = false;
        _heroDamager.state = false;
        _body.SetActive(false);
        _damager.enabled = false;

        _particles.Play();
        _collapse.Play();
    }

    protected void Vibrate()
    {
        if (null != _vibrationPreset)
        {
            VibrationHelper.Vibrate(_vibrationPreset, true);
        }
    }

    protected void OnVehicleTrigger()
    {
        Rise();
    }

    protected void OnHeroDamage()
    {
        Explode();
        Vibrate();

        // Only the unsafe hit reaches this method, so only it can mark the pass as failed; a
        // bumper or goat hit explodes without it.
        PassTriggerHelper.SetFailureIfRequired(ref _passState);
    }

    protected virtual void Rise()
    {
        var riseData = _preset.riseData;

        var offset = _transform.localPosition + riseData.offset;
        // Speed is in units per second, so an offset of (0, 3) at speed 6 takes 0.5 s; Vector2
        // conversion drops z from the distance.
        float duration = Vector2.Distance(_transform.localPosition, offset) / riseData.speed;
        _riseTween = _transform.DOLocalMove(offset, duration)
                               .SetEase(riseData.curve)
                               .OnComplete(Swing);
    }

    protected void Swing()
    {
        var swingData = _preset.swingData;

        var offset = _transform.localPosition + swingData.offset;
        float duration = Vector2.Distance(_transform.localPosition, offset) / swingData.speed;
        _swingTween = _transform.DOLocalMove(offset, duration)
                                .SetEase(swingData.curve)
                                .SetLoops(-1, LoopType.Yoyo);
    }

    private static HitType GetHitType(Component component)
    {
        if (component.CompareTag("VehicleBody"))
        {
            return HitType.Unsafe;
        }
        
        // Bumpers and goats break the box without damaging the hero.
        if (component.CompareTag("Bumper") || component.CompareTag("Goat"))
        {
            return HitType.Safe;
        }
        return HitType.None;
    }
}
