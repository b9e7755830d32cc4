/*
 * Stretches a waterfall to a width taken from its preset on each spawn. The water sprites, trigger
 * box, particle emitters, middle mask, extra vegetation and right-aligned roots all follow that
 * width, and rocks drawn from a pool are scattered across it. OnInstantiate sizes everything that
 * depends on the preset's maxWidth: rock pool capacity, particle capacity and the inactive
 * vegetation clones. The spawned width must therefore not exceed maxWidth. Pushing hides the
 * object and returns the rocks to the pool.
 */
using Vector3 = UnityEngine.Vector3;
using DALRITRO.Utilities;

public class Waterfall : EnvironmentItem {


    private static readonly int kSpeedFloatHash = UnityEngine.Animator.StringToHash("Speed");


    [UnityEngine.SerializeField]     private    UnityEngine.Animator _animator;
    [UnityEngine.SerializeField]     private    UnityEngine.BoxCollider2D _trigger;
    [UnityEngine.SerializeField]     private    UnityEngine.SpriteRenderer[] _waterSprites;
    [UnityEngine.SerializeField]     private    UnityEngine.Transform _rocksRoot;
    [UnityEngine.SerializeField]     private    UnityEngine.Transform _middleMask;
    [UnityEngine.SerializeField]     private    UnityEngine.Transform _middleVegetationRoot;
    [UnityEngine.SerializeField]     private    UnityEngine.Transform[] _rightAlignedRoots;
    [UnityEngine.SerializeField]     private    UnityEngine.ParticleSystem[] _particles;
    [UnityEngine.SerializeField]     private    WaterfallPreset _preset;


    private UnityEngine.GameObject      _gameObject;
    private UnityEngine.Transform[]     _extraMiddleVegetation;
    private ScalableParticleSystem[]    _scalableParticles;
    private RandomComponentPool<WaterfallRock> _rockPool;


    public override void OnInstantiate() {
        base.OnInstantiate();
        _gameObject = gameObject;
        InitRockPool();
        InitParticles();
        InitMiddleVegetation();
    }

    public override void OnPush() {
        base.OnPush();
        _gameObject.SetActive(false);
        // Returning the rocks here lets the next spawn scatter a fresh set.
        ClearRocks();
    }

    public override void OnPop() {
        base.OnPop();
        _gameObject.SetActive(true);
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator) {
        base.OnSpawn(point, pathGenerator);
        Randomize();
    }


    private void Randomize() {
        float width = _preset.width;

        AdjustWater(width);
        AdjustTrigger(width);
        AdjustParticles(width);
        AdjustMiddleMask(width);
        AdjustMiddleVegetation(width);
        AdjustRightAlignedRoots(width);

        SpawnRocks(width);
    }

    private void AdjustTrigger(float width) {
        var colliderSize = _trigger.size;
        colliderSize.x = width;
        _trigger.size = colliderSize;

        var colliderOffset = _trigger.offset;
        // An offset of half the width makes the box span 0 to width from the pivot: width 3 gives
        // offset 1.5.
        colliderOffset.x = width * 0.5f;
        _trigger.offset = colliderOffset;
    }

    private void AdjustRightAlignedRoots(float width) {
        for (int i = 0, count = _rightAlignedRoots.Length; i < count; i++) {
            _rightAlignedRoots[i].ReplaceLocalX(width);
        }
    }

    private void AdjustMiddleVegetation(float width) {
        // One clone for each whole unit beyond the first, spaced evenly: width 3.4 gives 3 clones
        // at 0.85, 1.7 and 2.55, and width 1 gives none.
        int needed = UnityEngine.Mathf.CeilToInt(width) - 1;
        float delta = width / (needed + 1);

        for (int i = 0; i < needed; i++) { // making active needed ones and positioning
            var vegetation = _extraMiddleVegetation[i];
            vegetation.gameObject.SetActive(true);
            float vegetationX = delta * (i + 1);
            vegetation.ReplaceLocalX(vegetationX);
        }

        for (int i = needed, count = _extraMiddleVegetation.Length; i < count; i++) { // deactivate others
            _extraMiddleVegetation[i].gameObject.SetActive(false);
        }
    }

    private void AdjustWater(float width) {
        float speed = _preset.speed;
        _animator.SetFloat(kSpeedFloatHash, speed);

        for (int i = 0, count = _waterSprites.Length; i < count; i++) {
            var waterSprite = _waterSprites[i];
            var waterSpriteSize = waterSprite.size;
            waterSpriteSize.x = width;
            waterSprite.size = waterSpriteSize;
        }
    }

    private void AdjustMiddleMask(float width) {
        _middleMask.RescaleLocalX(width);
    }

    private void AdjustParticles(float width) {
        for (int i = 0, count = _scalableParticles.Length; i < count; i++) {
            _scalableParticles[i].Adjust(width);
        }
    }

    private void SpawnRocks(float width) {
        // The count is a draw from the preset range times the width, rounded up: a draw of 2 at
        // width 2.5 gives 5. InitRockPool sizes the pool for this while the width stays within
        // maxWidth.
        int count = UnityEngine.Mathf.CeilToInt(_preset.rockCountRange.Random(true) * width);

        for (int i = 0; i < count; i++) {
            var rock = _rockPool.Pop();

            Vector3 rockLocalPoint;
            // Uniform x across the width, at the preset rock height, given as a local point.
            rockLocalPoint.x = UnityEngine.Random.Range(0f, width);
            rockLocalPoint.y = _preset.rockHeight;
            rockLocalPoint.z = 0f;

            rock.OnSpawnLocal(rockLocalPoint);
        }
    }

    private void ClearRocks() {
        if (_rockPool) {
            _rockPool.PushAll();
        }
    }

    private void InitMiddleVegetation() {
        var parent = _middleVegetationRoot.parent;
        var template = _middleVegetationRoot.gameObject;
        var sortingGroup = template.GetComponent<UnityEngine.Rendering.SortingGroup>();
        // Matches the largest count AdjustMiddleVegetation can need: maxWidth 3.5 gives 3 clones.
        int maxAdditional = UnityEngine.Mathf.CeilToInt(_preset.maxWidth) - 1;

        _extraMiddleVegetation = new UnityEngine.Transform[maxAdditional];

        for (int i = 0; i < maxAdditional; i++) {
            // Clones share the template's parent, so their local x is in the same space as the
            // template's.
            var instance = UnityEngine.Object.Instantiate(template, parent);
            _extraMiddleVegetation[i] = instance.transform;

            // Offsets alternate 1, 0, 1 and so on from the template's order.
            if (sortingGroup) {
                // To prevent z-fight.
                instance.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = sortingGroup.sortingOrder + ((i + 1) % 2);
            }

            // Clones start hidden; AdjustMiddleVegetation activates only those a given width
            // needs.
            instance.SetActive(false);
        }
    }

    private void InitParticles() {
        float maxMidSpread = _preset.maxWidth;
        int particleCount = _particles.Length;
        _scalableParticles = new ScalableParticleSystem[particleCount];

        for (int i = 0; i < particleCount; i++) {
            _scalableParticles[i] = new ScalableParticleSystem(_particles[i], maxMidSpread);
        }
    }

    private void InitRockPool() {
        var prefabs = _preset.rockPrefabs;
        var countRange = _preset.rockCountRange;
        int maxWidth = UnityEngine.Mathf.CeilToInt(_preset.maxWidth);
        // Enough rocks for the densest draw at the widest waterfall, and at least one per prefab:
        // ceil(maxWidth) 3 with a range max of 4 gives 12.
        int count = UnityEngine.Mathf.Max(maxWidth * countRange.max, prefabs.Length);
        _rockPool = new RandomComponentPool<WaterfallRock>(count, prefabs, _rocksRoot);
    }

    /// <summary>
    /// Holds a particle system's modules with its prefab emission rate, so Adjust scales from the
    /// original values. The module structs write through to their particle system, so the copies
    /// kept here still change it.
    /// </summary>
    private struct ScalableParticleSystem {

        private int _initialMaxParticles;
        private float _initialEmissionRate;
        private UnityEngine.ParticleSystem.MainModule _main;
        private UnityEngine.ParticleSystem.ShapeModule _shape;
        private UnityEngine.ParticleSystem.EmissionModule _emission;

        public ScalableParticleSystem(UnityEngine.ParticleSystem particles, float maxWidth) {
            _main = particles.main;
            _shape = particles.shape;
            _emission = particles.emission;
            _initialMaxParticles = _main.maxParticles;
            _initialEmissionRate = _emission.rateOverTimeMultiplier;
            // Capacity is raised once for the widest case: 50 particles at maxWidth 2.5 become
            // 125.
            _main.maxParticles = (int) UnityEngine.Mathf.Ceil(_initialMaxParticles * maxWidth);
        }

        public void Adjust(float width) {
            var shapePosition = _shape.position;
            // Centers the emitter shape over 0 to width, matching the trigger box.
            shapePosition.x = width * 0.5f;
            _shape.position = shapePosition;

            var shapeScale = _shape.scale;
            shapeScale.x = width;
            _shape.scale = shapeScale;

            // Emission scales with width from the stored initial rate, so it does not compound
            // across spawns: 10 at width 2.5 gives 25.
            _emission.rateOverTimeMultiplier = _initialEmissionRate * width;
        }

    }

}
