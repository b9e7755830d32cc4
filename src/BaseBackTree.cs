/*
 * Builds a randomized tree from a preset each time the pooled item is spawned. The trunk gets a
 * width and a clamped height, the top crown is placed at its tip, a mid crown and two side
 * branches are each shown by chance, and a sorting-order offset is applied. OnInstantiate must run
 * before OnSpawn, because it caches the preset the subclass picks, the child transforms and the
 * prefab's sorting order. Pushing into the pool hides the object and popping shows it again.
 */
using Math = System.Math;
using SystemObject = System.Object;
using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Vector4 = UnityEngine.Vector4;
using Vector2Int = UnityEngine.Vector2Int;
using Vector3Int = UnityEngine.Vector3Int;
using Quaternion = UnityEngine.Quaternion;
using Mathf = UnityEngine.Mathf;
using DALRITRO.Utilities;

public abstract class BaseBackTree : EnvironmentItem {


    /// <summary>
    /// OnInstantiate and OnSpawn use the trunk and both branches without null checks, so these
    /// three must be assigned; the two crowns may be left empty.
    /// </summary>
    [UnityEngine.SerializeField]                     protected UnityEngine.SpriteRenderer _trunk;
    [UnityEngine.SerializeField, Optional]           protected UnityEngine.SpriteRenderer _topCrown;
    [UnityEngine.SerializeField, Optional]           protected UnityEngine.SpriteRenderer _midCrown;
    [UnityEngine.SerializeField]                     protected UnityEngine.SpriteRenderer _leftBranch;
    [UnityEngine.SerializeField]                     protected UnityEngine.SpriteRenderer _rightBranch;


    /// <summary>
    /// Cached from basePreset in OnInstantiate. Until then, the dead-zone and parallax properties
    /// fall back to the base values.
    /// </summary>
    protected BaseTreePreset            _basePreset;
    protected UnityEngine.Transform     _topCrownTransform;
    protected UnityEngine.Transform     _midCrownTransform;
    protected UnityEngine.Transform     _leftBranchTransform;
    protected UnityEngine.Transform     _rightBranchTransform;
    protected UnityEngine.Rendering.SortingGroup    _sortingGroup;
    /// <summary>
    /// The prefab's own sorting order, so each spawn sets the order from it instead of adding to
    /// the previous spawn's order.
    /// </summary>
    protected int                       _initSortingOrder;


    protected abstract BaseTreePreset basePreset { get; }


    public override float cameraDeadZone {
        get {
            if (_basePreset) {
                return _basePreset.maxCameraDeadZone;
            }
            return base.cameraDeadZone;
        }
    }

    public override float parallaxCompensationFactor {
        get {
            if (_basePreset) {
                return _basePreset.parallaxCompensationFactor;
            }
            return base.parallaxCompensationFactor;
        }
    }


    public override void OnInstantiate() {
        base.OnInstantiate();

        _basePreset = basePreset;

        if (_topCrown != null) _topCrownTransform = _topCrown.transform;
        if (_midCrown != null) _midCrownTransform = _midCrown.transform;
        _leftBranchTransform = _leftBranch.transform;
        _rightBranchTransform = _rightBranch.transform;

        _sortingGroup = GetComponent<UnityEngine.Rendering.SortingGroup>();
        if (_sortingGroup != null) {
            _initSortingOrder = _sortingGroup.sortingOrder;
        }
    }

    public override void OnPush() {
        base.OnPush();
        gameObject.SetActive(false);
    }

    public override void OnPop() {
        base.OnPop();
        gameObject.SetActive(true);
    }

    public override void OnSpawn(UnityEngine.Vector3 point, BasePathGenerator pathGenerator) {
        base.OnSpawn(point, pathGenerator);

        var trunkSprite = _basePreset.trunkSprite ?? _trunk.sprite;
        _trunk.sprite = trunkSprite;

        // The item is lowered by downStretch and the trunk is lengthened by the same amount, so
        // with no trunk rotation its top stays put. Height 4 and stretch 1 give a 5-unit trunk
        // with the crown at local 5, which is 4 above the original point.
        float downStretch = _basePreset.downStretch;
        var downOffset = new Vector3(0, downStretch, 0);
        _transform.localPosition -= downOffset;
        _transform.localRotation = _basePreset.trunkRotation;

        float trunkWidth = _basePreset.trunkWidth;
        // Relative mode treats the preset width as a multiple of the sprite's width: 0.5 on a
        // 2-unit sprite gives 1.
        if (_basePreset.trunkWidthMode == BaseTreePreset.WidthMode.Relative && null != trunkSprite) {
            float width = SpriteUtility.SpriteWidth(trunkSprite);
            trunkWidth *= width;
        }
        float trunkWidthHalf = trunkWidth * 0.5f;

        // Height follows width through the factor and is clamped into the preset limit: width 1,
        // factor 6 and a 3 to 5 limit give 5.
        float trunkHeight = RangeExt.Clamp(_basePreset.trunkHeightLimit, trunkWidth * _basePreset.trunkHeightFactor);

        // Component-wise product: (1, 5) with factor (0, 0.6) gives (0, 3). downStretch is added
        // later, and only if the mid crown is shown.
        var midCrownPointFactor = Vector2.Scale(new Vector2(trunkWidth, trunkHeight), _basePreset.midCrownPositionFactor);



        _trunk.size = new Vector2(trunkWidth, trunkHeight + downStretch);


        if (_topCrown != null) {
            var crownSprite = _basePreset.crownSprite;
            var crownPos = new Vector3(0, trunkHeight + downStretch);
            _topCrownTransform.localPosition = crownPos;
            _topCrownTransform.rotation = Quaternion.identity;
            _topCrown.sprite = crownSprite;
            _topCrown.flipX = RandomUtility.trueOrFalse;
        }

        if (_midCrown != null) {
            bool midIsEnabled = RandomUtility.GetLucky(_basePreset.midCrownProbability);
            _midCrown.enabled = midIsEnabled;
            if (midIsEnabled) {
                midCrownPointFactor.y += downStretch;
                _midCrownTransform.localPosition = midCrownPointFactor;
                _midCrownTransform.rotation = Quaternion.identity;
                // Randomly one order in front of the trunk or one behind it.
                _midCrown.sortingOrder = _trunk.sortingOrder + RandomUtility.minusOneOrOne;
                _midCrown.flipX = RandomUtility.trueOrFalse;
                _midCrown.sprite = _basePreset.crownSprite;
            }
        }

        // Each branch is rolled on its own, so a tree can get no branches, one or both.
        _leftBranch.enabled = RandomUtility.GetLucky(_basePreset.branchProbability);
        if (_leftBranch.enabled) {
            var branchSize = _basePreset.branchSizeFactor * trunkWidth;
            float branchY = trunkHeight * _basePreset.branchPositionFactor;
            var branchPosition = new Vector3(-trunkWidthHalf, branchY);

            // Adding downOffset back matches the crowns, which are also raised by downStretch
            // inside the lowered item.
            _leftBranchTransform.localPosition = branchPosition + downOffset;
            _leftBranch.size = branchSize;
        }

        _rightBranch.enabled = RandomUtility.GetLucky(_basePreset.branchProbability);
        if (_rightBranch.enabled) {
            var branchSize = _basePreset.branchSizeFactor * trunkWidth;
            float branchY = trunkHeight * _basePreset.branchPositionFactor;
            var branchPosition = new Vector3(trunkWidthHalf, branchY);

            _rightBranchTransform.localPosition = branchPosition + downOffset;
            _rightBranch.size = branchSize;
        }


        if (_sortingGroup != null) {
            _sortingGroup.sortingOrder = _initSortingOrder + _basePreset.localSortingOrder;
        }
    }

}
