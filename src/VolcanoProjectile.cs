/*
 * Spins a volcano projectile while it is out of the pool and sends it to a volcano target. A hit
 * performs the volcano, a miss plays the explosion, and both return the projectile to the pool.
 * OnPop shows the sprite and starts the spin; OnPush hides it and stops the spin, so pooled copies
 * neither draw nor rotate.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

public class VolcanoProjectile : BaseCannonProjectile<VolcanoProjectile>
{
    [SerializeField] private SpriteRenderer _sprite;
    [SerializeField] private ParticleSystem _explosionParticles;
    [SerializeField] private VolcanoProjectilePreset _preset;

    private Quests.VolcanoesInternal.Volcano _target;
    private Coroutine _rotationCoroutine;

    protected override BaseProjectilePreset basePreset { get { return _preset; } }

    public override void OnPop()
    {
        base.OnPop();

        _sprite.enabled = true;
        _rotationCoroutine = StartCoroutine(RotationCoroutine());
    }
    public override void OnPush()
    {
        base.OnPush();

        _sprite.enabled = false;
        CoroutineUtility.StopCoroutineSafe(this, ref _rotationCoroutine);
    }
    public void Launch(Quests.VolcanoesInternal.Volcano target)
    {
        _target = target;
        var t = null != _target ? _target.target : null;

        Launch(t);
    }
    protected override void OnTargetApproached()
    {
        _target.Perform();
        PushToPool();
    }
    protected override void OnTargetMissed()
    {
        _explosionParticles.Play();
        PushToPool();
    }

    private IEnumerator RotationCoroutine()
    {
        while (true)
        {
            // The turn scales with frame time. At 360 degrees per second, a 0.02 s frame turns the
            // projectile 7.2 degrees around z.
            float angleDelta = _preset.angularSpeed * Time.deltaTime;
            _transform.Rotate(Vector3.forward, angleDelta);
            yield return null;
        }
    }
}
