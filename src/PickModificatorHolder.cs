/*
 * Pick holder. Use marks it in use, sets the animator's Use flag and plays a whoosh. An animation
 * event casts a ray upward from the hit point, including triggers on the raycast-only layer, and
 * hits the first rock found through a Damager-tagged trigger. A state machine behaviour callback,
 * wired each time the component is enabled, clears the in-use flag.
 */
using UnityEngine;

public class PickModificatorHolder : BaseWeaponModificatorHolder
{
    private const float kRaycastDistance = 1f;
    private static readonly int kUseBoolHash = Animator.StringToHash("Use");
    /// <summary>
    /// Shared static buffer: a cast records at most 32 hits, and any beyond that are dropped.
    /// </summary>
    private static RaycastHit2D[] _hits = new RaycastHit2D[32];

    [SerializeField]
    private AudioSource _hitAudio;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Transform _hitPoint;
    private ContactFilter2D _contactFilter;
    private bool _isInUse;

    public bool isInUse => _isInUse;

    private void Awake()
    {
        InitRaycast();
    }

    private void OnEnable()
    {
        InitStateMachineBehaviours();
    }

    public override ModificatorHolder type => ModificatorHolder.Pick;

    public void Use()
    {
        _isInUse = true;
        _animator.SetBool(kUseBoolHash, true);
        PlayWooshSound();
    }

    private void AnimEvent_Hit()
    {
        var rock = CheckRock();
        if (null != rock)
        {
            _hitAudio.Play();
            rock.Hit();
        }
    }

    private void InitRaycast()
    {
        _contactFilter    =  new ContactFilter2D();
        _contactFilter.useTriggers=true;
        _contactFilter.SetLayerMask(SmartTagsAndLayers.Layers.RaycastOnly.Mask);
    }

    private void InitStateMachineBehaviours()
    {
        var behaviour = _animator.GetBehaviour<EnterExitStateAnimatorBehaviour>();
        behaviour.Init(null, OnHitComplete);
    }

    private RockObstacle CheckRock()
    {
        // The ray is 1 unit long, pointing straight up.
        var hitCount = Physics2D.Raycast(_hitPoint.position, Vector2.up, _contactFilter, _hits, kRaycastDistance);
        for (int i = 0; i < hitCount; ++i)
        {
            var hit = _hits[i];
            var collider = hit.collider;
            // Only colliders tagged Damager that carry a RockHitTrigger count, and the first match
            // wins.
            if (collider.CompareTag("Damager"))
            {
                var trigger = collider.GetComponent<Obstacles.RockInternal.RockHitTrigger>();
                if (null != trigger)
                {
                    return trigger.owner;
                }
            }
        }

        return null;
    }

    private void OnHitComplete()
    {
        _isInUse = false;
    }
}
