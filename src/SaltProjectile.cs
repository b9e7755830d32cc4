/*
 * Flies a salt projectile in one arc to the eye boss's salt target, then hits the boss, plays the
 * explosion and hit sound and returns the projectile to the pool. Launch(EyeBoss) stores the boss
 * before the base launch starts, because the hit callback needs it. During the flight the trail
 * shrinks toward the preset end scale. A coroutine sets the emission rate by turning the
 * projectile's movement relative to its parent into particles per second.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class SaltProjectile : BaseCannonProjectile<SaltProjectile>
{
    [SerializeField] private ParticleSystem _trailParticles;
    [SerializeField] private ParticleSystem _explosionParticles;
    [SerializeField] private AudioSource _hitAudio;
    [SerializeField] private SaltProjectilePreset _preset;

    private EyeBoss _eye;
    private ParticleSystem.MainModule _trailParticlesMain;
    private ParticleSystem.EmissionModule _trailParticlesEmission;
    private ParticleSystem.MinMaxCurve _trailInitSize;
    private float _trailRateOverDistance;
    private Coroutine _emissionUpdateCoroutine;

    protected override BaseProjectilePreset basePreset { get { return _preset; } }

    public override void Init(CannonModificatorHolder cannon)
    {
        base.Init(cannon);

        InitTrailParticles();
    }
    public void Launch(EyeBoss eye)
    {
        _eye = eye;

        Launch(eye.saltTarget);
    }
    protected override void Launch(Transform target)
    {
        base.Launch(target);

        PlayTrailParticles();
    }
    protected override void OnTargetApproached()
    {
        _eye.Hit();

        _explosionParticles.Play();
        _hitAudio.Play();

        StopTrailParticles();
        PushToPool();
    }
    protected override void OnTargetMissed()
    {
        StopTrailParticles();
        PushToPool();
    }
    protected override IEnumerator ApproachTarget(Transform target)
    {
        // Get an offset to target
        BaseProjectilePreset p = basePreset;
        float maxSpeed = p.maxSpeed;
        float maxTime = p.maxTime;
        Vector3 cannonPosition = _transform.position;
        Vector3 pTargetOffset = _transform.localPosition;
        Vector3 targetOffset = target.position - cannonPosition;
        // The local end point is the current local position shifted by the world-space gap to the
        // target.
        Vector3 offset = pTargetOffset + targetOffset;

        // Calculate time to target and jump height
        float targetOffsetX = Mathf.Abs(targetOffset.x);
        // Flight time grows with the horizontal gap but is capped. With maxSpeed 20 and maxTime 1,
        // a 12 unit gap takes 0.6 s and a 30 unit gap takes 1 s.
        float t = Mathf.Min(maxTime, targetOffsetX / maxSpeed);
        FloatRange ampRange = p.yOffsetAmpRange;
        FloatRange distRange = p.yOffsetDistRange;
        // The arc height maps the horizontal gap from the distance range onto the amplitude range.
        float jumpHeight = DALRITRO.Math.MathExt.LerpClamp(targetOffsetX, distRange.min, distRange.max, ampRange.min, ampRange.max);

        // Animate trail scale
        float endScale = _preset.endScale;
        float trailScale = 1f;
        // Each tween step scales the cached starting size, not the current one, so the factor does
        // not compound from frame to frame.
        DOTween.To(() => trailScale, x =>
        {
            trailScale = x;

            ParticleSystem.MinMaxCurve size = _trailInitSize;
            size.constantMin *= trailScale;
            size.constantMax *= trailScale;
            _trailParticlesMain.startSize = size;
        }, endScale, t).SetEase(DG.Tweening.Ease.Linear);

        // Animate position
        YieldInstruction waiter = _transform.DOLocalJump(offset, jumpHeight, 1, t).SetEase(DG.Tweening.Ease.Linear).WaitForCompletion();
        yield return waiter;

        OnTargetApproached();
    }

    private void InitTrailParticles()
    {
        _trailParticlesMain = _trailParticles.main;
        // Simulating in the parent's space keeps the emitted particles moving with the parent.
        _trailParticlesMain.simulationSpace = ParticleSystemSimulationSpace.Custom;
        _trailParticlesMain.customSimulationSpace = _transform.parent;

        _trailParticlesEmission = _trailParticles.emission;
        // The configured rate per unit of distance is kept for UpdateEmissionRate, and the
        // built-in distance emission is switched off. After this, only the rate set by that
        // coroutine emits particles.
        _trailRateOverDistance = _trailParticlesEmission.rateOverDistance.constant;
        _trailParticlesEmission.rateOverDistance = 0f;

        _trailInitSize = _trailParticlesMain.startSize;
    }
    private void PlayTrailParticles()
    {
        _trailParticles.Play();

        // Stopping any earlier loop first keeps a reused pooled projectile from running two loops
        // at once.
        CoroutineUtility.StopCoroutineSafe(this, ref _emissionUpdateCoroutine);
        _emissionUpdateCoroutine = StartCoroutine(UpdateEmissionRate());
    }
    private void StopTrailParticles()
    {
        _trailParticles.Stop();

        CoroutineUtility.StopCoroutineSafe(this, ref _emissionUpdateCoroutine);
    }
    private IEnumerator UpdateEmissionRate()
    {
        Vector2 prevPosition = _trailParticlesMain.customSimulationSpace.InverseTransformPoint(_transform.position);
        while (true)
        {
            float deltaTime = Time.deltaTime;
            // Frames with zero delta time are skipped, which avoids dividing by zero while time is
            // paused.
            if (deltaTime > 0f)
            {
                // Positions are cut to x and y, so movement in depth adds no particles.
                Vector2 newPosition = _trailParticlesMain.customSimulationSpace.InverseTransformPoint(_transform.position);
                Vector2 displacementVector = newPosition - prevPosition;
                // Moving 0.5 units in a 0.02 s frame at 10 particles per unit gives 250 per
                // second, about five particles that frame.
                float newEmissionRate = displacementVector.magnitude * _trailRateOverDistance / deltaTime;
                _trailParticlesEmission.rateOverTime = newEmissionRate;

                prevPosition = newPosition;
            }
            yield return null;
        }
    }
}
