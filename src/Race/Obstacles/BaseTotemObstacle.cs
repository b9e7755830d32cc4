    /*
     * Builds a breakable totem by stacking a random subset of its parts, and knocks parts out of
     * the stack when something hits them. On spawn the part indices are shuffled, the first
     * stackCount parts are stacked one on another, and the box collider is sized to the stack's
     * total height. Each part reports its own collapse back through OnPartExplode. FallParts then
     * drops the parts above the broken one, shrinks the collider by the same height and plays a
     * delayed impact effect. All parts share one SharedCollisionData, which is emptied on each
     * spawn.
     */
    using UnityEngine;
    using System.Collections.Generic;
    using Obstacles.TotemInternal;
    using DG.Tweening;
    using DALRITRO.Utilities;

    public abstract class BaseTotemObstacle : BaseUsualObstacle, IVehicleDamager {

        /// <summary>
        /// Says what broke a part, and so picks the outcome in OnPartExplode: which pass state is
        /// set, whether the totem collider stays on, and how many parts above also collapse.
        /// </summary>
        public enum PartCollapseType {
            Vehicle,
            Goat,
            Bumper
        }
        
        private const float kDefaultFallDuration = 0.32f;

        [SerializeField] protected BaseVibrationPreset _vibrationPreset;

        [SerializeField] [Optional] protected BaseAppliableSegmentGenerator _segmentGenerator;
        [Header("Parts")]
        [SerializeField] protected Animator _partImpactAnimator;
        [SerializeField] protected Animator _groundImpactAnimator;
        [SerializeField] protected BaseTotemPart[] _parts;
        [Header("Audios")]
        [SerializeField] protected AudioSource _collapseAudio;
        [SerializeField] protected AudioSource _partsHitAudio;
        [SerializeField] protected AudioSource _surfaceHitAudio;
        /// <summary>
        /// Used both as the length of the slide-down tween for the parts above a broken one and as
        /// the wait before the impact effect plays, so the effect lands as the slide ends.
        /// </summary>
        [SerializeField] protected float _fallDuration = kDefaultFallDuration;

        protected GameObject _gameObject;
        protected TotemPreset _basePreset;
        protected BoxCollider2D _collider;
        protected List<BaseTotemPart> _stackedParts;
        /// <summary>
        /// A permutation of indices into _parts. After shuffling, its first stackCount entries
        /// choose which parts are stacked and in which order, bottom first.
        /// </summary>
        protected List<int> _shuffledIndices;

        /// <summary>
        /// The same instance is handed to every part in InitParts, so all parts see the same record
        /// of hit rigidbodies.
        /// </summary>
        private SharedCollisionData _sharedCollisionData = new SharedCollisionData();
        /// <summary>
        /// Holds the stacked parts already knocked out since the last StackParts. Repeated
        /// FallParts calls use it so a part never collapses twice or adds its height twice.
        /// </summary>
        private HashSet<BaseTotemPart> _collapsedParts = new HashSet<BaseTotemPart>();
        private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
        private static readonly int kImpactTriggerHash = Animator.StringToHash("Impact");
        /// <summary>
        /// The first part's pivot sits this far below the origin. The same offset is added to the
        /// collider offset in StackParts and ShrinkCollider, so the box lines up with the parts.
        /// </summary>
        private static readonly Vector3 kPartsOffset = new Vector3(0, -0.02f, 0);

        Transform IVehicleDamager.transform {
            get {
                return transform;
            }
        }

        public BaseVibrationPreset vibrationPreset {
            get {
                return _vibrationPreset;
            }
        }

        public TotemPreset preset {
            get {
                return _basePreset;
            }
        }

        #region BaseUsualObstacle implementation

        public override UsualObstacleType type {
            get {
                return UsualObstacleType.Totem;
            }
        }
        
        #endregion

        #region IDamager implementation

        public DamagerType damagerType {
            get {
                return DamagerType.Totem;
            }
        }

        public DamagerGroup damagerGroup {
            get {
                return DamagerGroup.Single;
            }
        }

        public override BaseAppliableSegmentGenerator segmentGenerator {
            get {
                return _segmentGenerator;
            }
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Runs once per instance. SetBasePreset must set _basePreset here because StackParts and
        /// OnPartExplode read it on every spawn, and the collider is cached before OnSpawn enables
        /// it.
        /// </summary>
        public override void OnInstantiate() {
            base.OnInstantiate();            
            SetBasePreset();
            CaptureComponents();
            InitParts();
        }

        public override void OnSpawn(Vector2 point) {
            base.OnSpawn(point);
            _gameObject.SetActive(true);
            _collider.enabled = true;
            _passTrigger.state = true;
            // Forgets rigidbodies that hit this totem during its previous use, since pooled
            // instances are spawned again.
            _sharedCollisionData.Clear();
            StackParts();
        }

        /// <summary>
        /// Hides every part and returns both impact animators to Idle, so the next spawn starts
        /// with no effect in progress.
        /// </summary>
        public override void OnPush() {
            base.OnPush();
            _collider.enabled = false;
            _passTrigger.state = false;
            SetPartsState(false);
            _partImpactAnimator.PlayDefaults(kIdleStateHash);
            _groundImpactAnimator.PlayDefaults(kIdleStateHash);
            _gameObject.SetActive(false);
        }

        /// <summary>
        /// Each subclass must assign _basePreset here; it supplies partsCountRange and
        /// goatPartsCount.
        /// </summary>
        protected abstract void SetBasePreset();

        #endregion

        /// <summary>
        /// For Goat, the totem collider stays enabled and goatPartsCount extra parts above also
        /// collapse. For Bumper, the pass counts as a success and every stacked part's collider is
        /// turned off. For Vehicle, the pass is marked failed if required. For Bumper and Vehicle,
        /// extraCount stays 0, so only the hit part is removed.
        /// </summary>
        public void OnPartExplode(BaseTotemPart collapsedPart, PartCollapseType collapseType) {

            int extraCount = 0;
            bool isColliderEnabled = false;
            switch(collapseType) {
                case PartCollapseType.Goat:
                    isColliderEnabled = true;
                    extraCount = _basePreset.goatPartsCount;
                    break;
                case PartCollapseType.Bumper:
                    _passState = UsualObstaclePassState.Success;
                    SetStackedPartsColliderState(false);
                    break;
                case PartCollapseType.Vehicle:
                    PassTriggerHelper.SetFailureIfRequired(ref _passState);
                    break;
            }

            _collapseAudio.Play();
            _collider.enabled = isColliderEnabled;
            // Only a negative goatPartsCount, which can occur only in the Goat case, skips the
            // fall and collapses the whole stack at once.
            if(extraCount >= 0) {
                FallParts(collapsedPart, _fallDuration, extraCount);
                return;
            }

            CollapseAllParts();
        }

        private void CaptureComponents() {
            _gameObject = gameObject;
            _collider = GetComponent<BoxCollider2D>();
        }

        private void InitParts() {

            var partsCount = _parts.Length;
            for(int i = 0; i < partsCount; i++) {
                _parts[i].Init(this, _sharedCollisionData);
            }

            // Built only when still null, so the list is created once and is reshuffled in place
            // on later spawns.
            if(_shuffledIndices == null) {
                _shuffledIndices = new List<int>(partsCount);
                for(int i = 0; i < partsCount; i++) {
                    _shuffledIndices.Add(i);
                }
            }

            _stackedParts = new List<BaseTotemPart>(partsCount);
        }

        protected virtual void StackParts() {

            ShuffleParts();
            SetPartsState(false);

            // The random count is capped at the number of parts. A range result of 7 with 5 parts
            // stacks all 5.
            int stackCount = Mathf.Min(_basePreset.partsCountRange.Random(true), _shuffledIndices.Count);
            
            var stackHeight = 0f;
            BaseTotemPart previousPart = null;
            ICollectionUtility.ClearIfNotEmpty(_stackedParts);
            _collapsedParts.Clear();

            for(int i = 0; i < stackCount; i++) {

                int partIndex = _shuffledIndices[i];
                BaseTotemPart currentPart = _parts[partIndex];
                var height = currentPart.height;
                stackHeight += height;

                // The first part rests on kPartsOffset; each later part rests on the top of the
                // one below it. Stack is given i, the same position the part takes in
                // _stackedParts.
                Vector3 pivot = previousPart ? previousPart.top : kPartsOffset;
                currentPart.Stack(pivot, i);
                _stackedParts.Add(previousPart = currentPart);
            }

            // The box height becomes the summed part heights and its centre sits at half of that,
            // lowered by kPartsOffset. For example, heights 0.5, 0.3 and 0.4 give a height of 1.2
            // and an offset y of 0.6 - 0.02 = 0.58.
            var colliderSize = _collider.size;
            colliderSize.y = stackHeight;
            _collider.size = colliderSize;

            var colliderOffset = _collider.offset;
            colliderOffset.y = stackHeight * 0.5f;
            _collider.offset = colliderOffset + (Vector2)kPartsOffset;

            _collider.enabled = true;
        }

        protected virtual void ShuffleParts() {
            IListUtility.Shuffle(_shuffledIndices);
        }

        /// <summary>
        /// collapsedPart.index is read as the part's position in _stackedParts. The parts from
        /// index+1 up to extraCount more, capped at the stack size, collapse with it. Everything
        /// above them slides down by their combined height, while parts below stay put. Example: 5
        /// parts, the part at index 1 breaks, extraCount 2: parts 2 and 3 collapse, and part 4
        /// drops by the heights of 1, 2 and 3 together.
        /// </summary>
        protected virtual void FallParts(BaseTotemPart collapsedPart, float duration, int extraCount) {
            
            var fallHeight = collapsedPart.height;
            var partsCount = _stackedParts.Count;
            var extraBeginIndex = collapsedPart.index + 1;
            _collapsedParts.Add(collapsedPart);
            var extraEndIndex = Mathf.Min(extraBeginIndex + extraCount, partsCount);

            for(int i = extraBeginIndex; i < extraEndIndex; i++) {
                var part = _stackedParts[i];
                // Skips a part that an earlier call already collapsed, so its height is not
                // subtracted again.
                if(!_collapsedParts.Add(part)) continue;
                fallHeight += part.height;
                part.Collapse();
            }

            var moveByVector = new Vector3(0, -fallHeight, 0);
            for(int i = extraEndIndex; i < partsCount; i++) {
                // A blendable relative move lets a second fall that starts while one is still
                // running add to it, instead of replacing it.
                _stackedParts[i].transform.DOBlendableLocalMoveBy(moveByVector, duration).SetEase(Ease.InQuad);
            }

            ShrinkCollider(fallHeight);
            StartCoroutine(RunImpactAnimator(collapsedPart, duration));
        }

        protected void CollapseAllParts() {
            _collapseAudio.Play();
            _collider.enabled = false;
            for(int i = 0, count = _stackedParts.Count; i < count; i++) {
                _stackedParts[i].Collapse();
            }
        }

        /// <summary>
        /// Keeps the box anchored at the bottom of the stack. A height of 1.2 shrunk by 0.3 becomes
        /// 0.9, with its centre at 0.45 plus kPartsOffset.
        /// </summary>
        private void ShrinkCollider(float shrinkHeight) {

            var size = _collider.size;
            var height = size.y;
            height -= shrinkHeight;

            size.y = height;
            _collider.size = size;

            var offset = _collider.offset;
            offset.y = height * 0.5f;
            _collider.offset = offset + (Vector2)kPartsOffset;
        }

        private void SetPartsState(bool state) {
            for(int i = 0, count = _parts.Length; i < count; i++) {
                _parts[i].state = state;
            }
        }

        private void SetStackedPartsColliderState(bool state) {
            for(int i = 0, count = _stackedParts.Count; i < count; i++) {
                _stackedParts[i].collider.enabled = state;
            }
        }

        /// <summary>
        /// The bottom part (index 0) uses the ground impact animator and surface sound. Middle
        /// parts use the part impact animator and sound. The top part has nothing above to land on,
        /// so no effect plays. With 4 stacked parts: index 0 is ground, indices 1 and 2 are part
        /// hits, index 3 is none.
        /// </summary>
        private System.Collections.IEnumerator RunImpactAnimator(BaseTotemPart part, float delay) {
            
            // The position is read before the wait; the effect plays at the broken part's place in
            // the stack, where the parts above come to rest.
            var localPosition = part.transform.localPosition;
            Animator impactAnimator = null;
            AudioSource audioSource = null;

            if(part.index == 0) {
                impactAnimator = _groundImpactAnimator;
                audioSource = _surfaceHitAudio;
            } else if(part.index < (_stackedParts.Count - 1)) {
                impactAnimator = _partImpactAnimator;
                audioSource = _partsHitAudio;
            }

            if(impactAnimator != null) {
                yield return new WaitForSeconds(delay);
                impactAnimator.transform.localPosition = localPosition;
                impactAnimator.Play(kImpactTriggerHash);
                audioSource.Play();
            }
        }

        /// <summary>
        /// Lets all parts of one totem count a rigidbody once. A vehicle touching several parts has
        /// one entry, however many colliders it has.
        /// </summary>
        public class SharedCollisionData {

            private HashSet<Rigidbody2D> _hitBodies;
            
            public SharedCollisionData() {
                _hitBodies = new HashSet<Rigidbody2D>(new Rigidbody2D[8]);
                _hitBodies.Clear();
            }

            /// <summary>
            /// Returns false when this rigidbody was already recorded, so the caller can ignore
            /// repeated hits.
            /// </summary>
            public bool Add(Collider2D collider) {
                var theBody = collider.attachedRigidbody;
                return _hitBodies.Add(theBody);
            }

            public bool Contains(Collider2D collider) {
                var theBody = collider.attachedRigidbody;
                return _hitBodies.Contains(theBody);
            }

            public void Clear() {
                _hitBodies.ClearIfNotEmpty();
            }
        }
    }
