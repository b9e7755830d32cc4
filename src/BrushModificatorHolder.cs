/*
 * Drives the brush: Use starts the "Use" animation with a woosh, and the paint animation event
 * paints hares under the brush. AnimEvent_Paint casts a ray down from the paint point through
 * trigger colliders on the ObstacleSpecial layer. CheckHares collects the owner of every hit
 * HareBrushTrigger on a QuestObstacle-tagged collider into the shared _hares array. The paint
 * sound plays once, and each collected hare quest is performed. CheckHare does the same search but
 * returns only the first matching owner. Awake sets up the filter before any paint event.
 */
using UnityEngine;
using DALRITRO.Utilities;
using SmartTags = SmartTagsAndLayers.Tags;

public class BrushModificatorHolder : BaseWeaponModificatorHolder
{
    #region Fields

    private static readonly int kUseBoolHash = Animator.StringToHash("Use");
    private static readonly Vector2 kRaycastDirection = Vector2.down;

    private const float kRaycastDistance = 1.0f;

    [SerializeField]
    private AudioSource _paintAudio;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Transform _paintPoint;

    private ContactFilter2D _contactFilter;
    /// <summary>
    /// Static hit buffer shared by all brushes, capped at eight hits per cast.
    /// </summary>
    private static RaycastHit2D[] _hits = new RaycastHit2D[8];
    /// <summary>
    /// Static array filled by CheckHares from index zero each call; only the first returned count
    /// entries are current.
    /// </summary>
    private static Quests.HarePaintQuest[] _hares = new Quests.HarePaintQuest[4];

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
        get { return ModificatorHolder.Brush; }
    }

    #endregion Properties

    #region Methods

    public void Use()
    {
        _animator.SetBool(kUseBoolHash, true);
        PlayWooshSound();
    }

    private void AnimEvent_Paint()
    {
        var hareCount = CheckHares();
        // The sound plays only when at least one hare was found, and only once no matter how many.
        if (hareCount > 0)
        {
            _paintAudio.Play();
            for (int i = 0; i < hareCount; i++)
            {
                _hares[i].Perform();
            }
        }
    }

    private void InitRaycast()
    {
        _contactFilter = new ContactFilter2D();
        _contactFilter.useTriggers = true;
        _contactFilter.SetLayerMask(SmartTagsAndLayers.Layers.ObstacleSpecial.Mask);
    }

    /// <summary>
    /// Returns the owner of the first tagged hit carrying a HareBrushTrigger, or null when no hit
    /// has one.
    /// </summary>
    private Quests.HarePaintQuest CheckHare()
    {
        int hits = Physics2D.Raycast(_paintPoint.position, kRaycastDirection, _contactFilter, _hits, kRaycastDistance);
        for (int i = 0; i < hits; i++)
        {
            RaycastHit2D hit = _hits[i];

            Collider2D collider = hit.collider;
            if (collider.CompareTag(SmartTags.QuestObstacle))
            {

                var fenceTrigger = collider.GetComponent<Quests.HarePaintInternal.HareBrushTrigger>();
                if (null != fenceTrigger) return fenceTrigger.owner;
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the same cast as CheckHare, but keeps going past the first match and returns how many
    /// owners were written into _hares.
    /// </summary>
    private int CheckHares()
    {
        int count = 0;

        int hits = Physics2D.Raycast(_paintPoint.position, kRaycastDirection, _contactFilter, _hits, kRaycastDistance);
        for (int i = 0; i < hits; i++)
        {
            RaycastHit2D hit = _hits[i];

            Collider2D collider = hit.collider;
            if (collider.CompareTag(SmartTags.QuestObstacle))
            {

                var fenceTrigger = collider.GetComponent<Quests.HarePaintInternal.HareBrushTrigger>();
                if (null != fenceTrigger)
                {
                    _hares[count] = fenceTrigger.owner;
                    count++;
                }
            }
        }

        return count;
    }

    #endregion Methods
}
