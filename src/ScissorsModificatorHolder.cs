/*
 * Scissors holder: Use sets the animator's Use flag and plays a whoosh. An animation event checks
 * colliders at the chop point. If a QuestObstacle-tagged collider carries a flying-bush chop
 * trigger, it plays the chop sound and performs that bush's quest.
 */
using Obstacles.RockInternal;
using Quests.FlyingBushInternal;
using UnityEngine;

public class ScissorsModificatorHolder : BaseWeaponModificatorHolder
{
    private static readonly int kUseBoolHash = Animator.StringToHash("Use");

    [SerializeField]
    private  AudioSource _chopAudio;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Transform _chopPoint;
    /// <summary>
    /// Only the first 8 colliders overlapping the point are examined.
    /// </summary>
    private Collider2D[] _overlapColliders = new Collider2D[8];

    public override ModificatorHolder type=> ModificatorHolder.Scissors;

    public void Use()
    {
        _animator.SetBool(kUseBoolHash, true);
        PlayWooshSound();
    }

    private void AnimEvent_Chop()
    {
        var bush = CheckFlyingBush();
        if (null != bush)
        {
            _chopAudio.Play();
            bush.Perform();
        }
    }

    private FlyingBushQuest CheckFlyingBush()
    {
        var count = Physics2D.OverlapPointNonAlloc(_chopPoint.position, _overlapColliders);
        for (int i = 0; i < count; ++i)
        {
            var collider2D = _overlapColliders[i];
            if( null==collider2D)
                continue;
                
            // The first matching bush is returned, and any others at the same point are ignored.
            if (collider2D.CompareTag("QuestObstacle"))
            {
                var trigger = collider2D.GetComponent<FlyingBushChopTrigger>();
                if (null != trigger)
                {
                    return trigger.owner;
                }
            }
        }

        return null;
    }
}
