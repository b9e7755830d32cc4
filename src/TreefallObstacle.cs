/*
 * Treefall obstacle. When a VehicleBody collider carrying a BodyTriggerController enters its
 * trigger, the tree damager falls, at most once per spawn. Each spawn re-enables the triggers,
 * clears the triggered flag and redraws branches and crowns with preset sprites, random flips and
 * random sides. A damager hit fails the pass unless protected and vibrates when a vibration preset
 * is set. OnPush disables the triggers and hides the object.
 */
using JetBrains.Annotations;
using Obstacles.TreefallInternal;
using UnityEngine;
using DALRITRO.Utilities;
public class TreefallObstacle : BaseUsualObstacle
{
    [Header("View")]
    [SerializeField] private SpriteRenderer[]       _branches;
    [SerializeField] private SpriteRenderer[]       _crowns;
                               
    [Header("Behaviour")]    
    [SerializeField] private Collider2D             _trigger;
    [SerializeField] private TreefallDamager        _damager;
    [SerializeField] private TreefallPreset         _preset;
    [SerializeField] private BaseVibrationPreset    _vibrationPreset;

    private GameObject                      _gameObject;
    private Transform[]                     _branchTransforms;
    private bool                            _isTriggered;
    public override UsualObstacleType type { get { return UsualObstacleType.Treefall; } }

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        // The damager gets the preset and hit callback once here; per-spawn resetting is done in
        // Reinit.
        _damager.Init(_preset, OnVehicleHit);
        InitBranchTransforms();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Prevents a second fall until OnSpawn clears _isTriggered.
        if (_isTriggered) return;
        if (!other.CompareTag("VehicleBody")) return;
        // VehicleBody colliders that have no BodyTriggerController are ignored.
        var controller = other.GetComponent<BodyTriggerController>();
        if (controller == null) return;

        _damager.Fall();
        _isTriggered = true;
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);
        _gameObject.SetActive(true);
        _passTrigger.state = true;
        _trigger.enabled = true;
        _isTriggered = false;
        Reinit();
    }

    public override void OnPush()
    {
        base.OnPush();
        _passTrigger.state = false;
        _trigger.enabled = false;
        _gameObject.SetActive(false);
    }

    /// <summary>
    /// Branch i gets its height from GetBranchYPosition(i) and an x of plus or minus
    /// branchXPosition; with 0.6 it lands at 0.6 or -0.6 at random, and its flip is chosen
    /// separately.
    /// </summary>
    private void Reinit()
    {
        _damager.Reinit();

        for (int index = 0, length = _branches.Length; index < length; index++)
        {
            var branch              = _branches[index];
            // Depends on _branchTransforms, built in OnInstantiate with the same length as
            // _branches.
            var branchTransform     = _branchTransforms[index];
            branch.sprite           = _preset.branchSprite;
            branch.flipX            = RandomUtility.trueOrFalse;
            branch.sortingOrder     = _preset.branchOrder;

            float xPosition         = _preset.branchXPosition;
            float yPosition         = _preset.GetBranchYPosition(index);

            Vector3 localPosition   = branchTransform.localPosition;
            localPosition.x         = xPosition * RandomUtility.minusOneOrOne;
            localPosition.y         = yPosition;

            branchTransform.localPosition = localPosition;
        }

        for (int index = 0, length = _crowns.Length; index < length; index++)
        {
            var crown   = _crowns[index];
            crown.sprite = _preset.crownSprite;
            crown.flipX = RandomUtility.trueOrFalse;
        }
    }

    private void OnVehicleHit()
    {
        PassTriggerHelper.SetFailureIfRequired(ref _passState);
        Vibrate();
    }

    /// <summary>
    /// Transforms are cached once so Reinit can reuse them on every spawn.
    /// </summary>
    private void InitBranchTransforms()
    {
        int length = _branches.Length;
        _branchTransforms = new Transform[length];

        for (int index = 0; index < length; index++)
        {
            _branchTransforms[index] = _branches[index].transform;
        }
    }

    private void Vibrate()
    {
        // The vibration preset is optional, and a null preset skips vibrating.
        if (_vibrationPreset != null) VibrationHelper.Vibrate(_vibrationPreset, true);
    }
}
