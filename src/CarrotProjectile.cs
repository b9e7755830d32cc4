/*
 * Carrot projectile for the fawn quest. While out of the pool it shows its sprite and spins at the
 * preset angular speed. Launch takes the quest, which may be null, and aims at its target
 * transform. Arrival performs the quest and a miss plays the explosion particles; both return the
 * projectile to the pool, which hides it and stops the spin.
 */
using System.Collections;
using UnityEngine;
using Quests;
using DALRITRO.Utilities;

public class CarrotProjectile : BaseCannonProjectile<CarrotProjectile>
{
    [SerializeField]
    private SpriteRenderer _sprite;
    [SerializeField]
    private ParticleSystem _explosionParticles;
    [SerializeField]
    private CarrotProjectilePreset _preset;
    private FawnCarrotQuest _target;
    private Coroutine _rotationCoroutine;

    protected override BaseProjectilePreset basePreset => _preset;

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
        CoroutineUtility.StopCoroutineSafe( this, ref _rotationCoroutine);
    }

    public void Launch( FawnCarrotQuest target)
    {
        _target = target;
        // A null quest yields a null target, which sends the projectile on the fake-target miss
        // path.
        var targetTransform = null == _target ? null : _target.target;
        Launch(targetTransform);
    }

    protected override void OnTargetApproached()
    {
        // Reached only after a non-null quest, since a null one always takes the miss path.
        _target.Perform();
        PushToPool();
    }

    protected override void OnTargetMissed()
    {
        _explosionParticles.Play();
        PushToPool();
    }

    IEnumerator RotationCoroutine()
    {
        while (true)
        {
            var frameAngle = _preset.angularSpeed * Time.deltaTime;
            _transform.Rotate( Vector3.forward, frameAngle);
            yield return null;
        }
    }
}
