/*
 * Carries spray to a rare-tree quest. A hit stops the trail and performs the quest; a miss stops
 * the trail and plays the explosion. Both paths return the projectile to the pool. A null quest
 * passes a null transform to the base launch.
 */
using UnityEngine;

public class SprayProjectile : BaseCannonProjectileForNonParallaxTarget<SprayProjectile>
{
    [SerializeField] private ParticleSystem _trailParticles;
    [SerializeField] private ParticleSystem _explosionParticles;
    [SerializeField] private BaseProjectilePreset _preset;

    private Quests.RareTreeQuest _target;

    protected override BaseProjectilePreset basePreset { get { return _preset; } }

    public void Launch(Quests.RareTreeQuest target)
    {
        _target = target;
        var t = null != _target ? _target.target : null;

        Launch(t);
    }
    protected override void Launch(Transform target)
    {
        base.Launch(target);

        _trailParticles.Play();
    }
    protected override void OnTargetApproached()
    {
        _trailParticles.Stop();
        // Unlike the miss path, this one needs the quest stored by Launch.
        _target.Perform();

        PushToPool();
    }
    protected override void OnTargetMissed()
    {
        _trailParticles.Stop();
        _explosionParticles.Play();
        PushToPool();
    }
}
