/*
 * Drives the axe: Use starts the "Use" animation and plays a random woosh, and the animation's
 * chop event then looks for a dead tree to cut. AnimEvent_Chop casts a ray straight up from the
 * chop point. For the first hit collider tagged QuestObstacle that carries a DeadTreeChopTrigger,
 * it plays the chop sound and performs that trigger's owning quest. Awake builds the contact
 * filter, so the filter is set before any chop event can fire.
 */
using UnityEngine;
using DALRITRO.Utilities;
using SmartTags = SmartTagsAndLayers.Tags;

public class AxeModificatorHolder : BaseWeaponModificatorHolder
{
    #region Fields

    private static readonly Vector2 kVector2Up = Vector2.up;

    private const float kRaycastDistance = 1.0f;

    private static readonly int kUseBoolHash = Animator.StringToHash("Use");

    [SerializeField]
    private AudioSource _chopAudio;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Transform _chopPoint;

    private ContactFilter2D _contactFilter;
    /// <summary>
    /// One static buffer shared by every axe; a cast that reports more than eight hits is cut to
    /// the first eight.
    /// </summary>
    private static RaycastHit2D[] _hits = new RaycastHit2D[8];

    #endregion Fields

    #region MonoBehavior

    private void Awake()
    {
        InitRaycast();
    }

    #endregion

    #region Properties

    public override ModificatorHolder type
    {
        get { return ModificatorHolder.Axe; }
    }

    #endregion Properties

    #region Methods

    public void Use()
    {
        _animator.SetBool(kUseBoolHash, true);
        PlayWooshSound();
    }

    private void AnimEvent_Chop()
    {
        Quests.DeadTreeQuest deadTree = CheckDeadTree();
        if (null != deadTree)
        {
            _chopAudio.Play();
            deadTree.Perform();
        }
    }

    private void InitRaycast()
    {
        _contactFilter = new ContactFilter2D();
        // Trigger colliders must be included, since the chop triggers are found through this cast.
        _contactFilter.useTriggers = true;
        _contactFilter.SetLayerMask(SmartTagsAndLayers.Layers.RaycastOnly.Mask);
    }

    private Quests.DeadTreeQuest CheckDeadTree()
    {
        // Returns how many hits were written into _hits, so the loop reads only that many entries.
        int hits = Physics2D.Raycast(_chopPoint.position, kVector2Up, _contactFilter, _hits, kRaycastDistance);
        for (int i = 0; i < hits; i++)
        {
            RaycastHit2D hit = _hits[i];

            Collider2D collider = hit.collider;
            if (collider.CompareTag(SmartTags.QuestObstacle))
            {
                Quests.DeadTreeChopTrigger deadTreeTrigger = collider.GetComponent<Quests.DeadTreeChopTrigger>();
                // A tagged collider without a chop trigger is skipped and the search goes on to
                // the next hit.
                if (null != deadTreeTrigger) return deadTreeTrigger.owner;
            }
        }

        return null;
    }

    #endregion Methods
}
