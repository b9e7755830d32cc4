/*
 * Carries a sapling to a young-tree quest. A hit performs the quest and a miss plays the
 * explosion. Both paths stop the trail and return the projectile to the pool.
 */
using UnityEngine;

public class SaplingProjectile : BaseCannonProjectileForNonParallaxTarget<SaplingProjectile>
{
    [SerializeField] private ParticleSystem _trailParticles;
    [SerializeField] private ParticleSystem _explosionParticles;
    [SerializeField] private BaseProjectilePreset _preset;

    private Quests.YoungTreeQuest _target;

    protected override BaseProjectilePreset basePreset { get { return _preset; } }

    public override void OnPop()
    {
        base.OnPop();

        // Stops any explosion left over from a previous miss when the pooled projectile is reused.
        _explosionParticles.Stop();
    }
    public void Launch(Quests.YoungTreeQuest target)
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
        // Only this path uses the stored quest, so it depends on Launch having received a quest.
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
