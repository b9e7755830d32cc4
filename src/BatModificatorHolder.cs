/*
 * Drives the bat: Use starts the "Use" animation with a woosh, and the kick animation event checks
 * for a snowman. AnimEvent_Kick casts a ray up from the kick point through trigger colliders on
 * the RaycastOnly layer. If a SnowmenQuest is found, it plays the kick sound and performs that
 * quest. Awake prepares the contact filter before any kick event.
 */
using UnityEngine;
using DALRITRO.Utilities;
using SmartTags = SmartTagsAndLayers.Tags;

public class BatModificatorHolder : BaseWeaponModificatorHolder
{
    #region Fields

    private static readonly int kUseBoolHash = Animator.StringToHash("Use");

    private const float kRaycastDistance = 1.0f;

    [SerializeField]
    private AudioSource _kickAudio;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Transform _kickPoint;

    private ContactFilter2D _contactFilter;
    /// <summary>
    /// Static buffer shared by all bats and holding at most eight hits per cast.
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
        get { return ModificatorHolder.Bat; }
    }

    #endregion Properties

    #region Methods

    public void Use()
    {
        _animator.SetBool(kUseBoolHash, true);
        PlayWooshSound();
    }

    private void AnimEvent_Kick()
    {
        Quests.SnowmenQuest snowmen = CheckSnowman();
        if (null != snowmen)
        {
            _kickAudio.Play();
            snowmen.Perform();
        }
    }

    private void InitRaycast()
    {
        _contactFilter = new ContactFilter2D();
        _contactFilter.useTriggers = true;
        _contactFilter.SetLayerMask(SmartTagsAndLayers.Layers.RaycastOnly.Mask);
    }

    private Quests.SnowmenQuest CheckSnowman()
    {
        int hits = Physics2D.Raycast(_kickPoint.position, Vector2.up, _contactFilter, _hits, kRaycastDistance);
        for (int i = 0; i < hits; i++)
        {
            RaycastHit2D hit = _hits[i];

            Collider2D collider = hit.collider;
            // The first tagged collider ends the search. Its SnowmenQuest component is returned
            // directly, and if the collider has none the result is null and later hits are not
            // checked.
            if (collider.CompareTag(SmartTags.QuestObstacle))
                return collider.GetComponent<Quests.SnowmenQuest>();
        }

        return null;
    }

    #endregion Methods
}
