/*
 * Sizes a hanging pipe from its preset when spawned. Every listed sprite is resized from its
 * original size by a per-axis scale, and an exit, if there is one, randomizes its decorations. For
 * right-facing pipes the recycler slave is moved to follow the scaled width. OnInstantiate caches
 * the original sprite sizes and the slave position, so each spawn starts from prefab values rather
 * than from the last spawn.
 */
using SC.Math;
using DALRITRO.Utilities;

public class HangingPipe : EnvironmentItem {


    public enum Direction { None, Left, Right }


    [UnityEngine.SerializeField]                                      UnityEngine.SpriteRenderer[] _scalableSprites;
    [UnityEngine.SerializeField]  [UnityEngine.Tooltip("Required to suppress unnecessary tiling, e.g. on pipes without knees.")]
                                                                      UnityEngine.Vector2 _tileFactor = UnityEngine.Vector2.one;
    [UnityEngine.SerializeField]                      protected       HangingPipePreset _preset;


    private UnityEngine.GameObject      _gameObject;
    private HangingPipeExit             _pipeExit;
    /// <summary>
    /// RandomizeSize always scales from these sizes, so repeated spawns do not compound.
    /// </summary>
    private UnityEngine.Vector2[]       _initialScalableSpriteSizes;
    private UnityEngine.Transform[]     _scalableSpriteTransforms;
    private UnityEngine.Transform       _recyclerSlaveTransform;
    private float                       _initialRecyclerSlavePosX;

    private static readonly UnityEngine.Vector2 kVector2One = UnityEngine.Vector2.one;


    public override void OnInstantiate() {
        base.OnInstantiate();
        _gameObject = gameObject;
        _pipeExit = GetComponentInChildren<HangingPipeExit>();
        InitScalableSprites();
        InitRecyclerSlave();
    }

    public override void OnPush() {
        base.OnPush();
        _gameObject.SetActive(false);
    }

    public override void OnPop() {
        base.OnPop();
        _gameObject.SetActive(true);
    }

    public override void OnSpawn(UnityEngine.Vector3 point, BasePathGenerator pathGenerator) {
        // The height offset is added before the base spawn receives the point.
        point.y += _preset.heightOffset;
        base.OnSpawn(point, pathGenerator);
        RandomizeSize();
        if (_pipeExit) {
            _pipeExit.Randomize();
        }
    }


    private void RandomizeSize() {
        var directionScale = _preset.scale;
        // Per axis, _tileFactor sets how far the scale moves from 1 toward the preset scale. Scale
        // (2, 1.5) with factor (1, 0) gives (2, 1), so y keeps its original size.
        var tiledScale = MathExt.Lerp(kVector2One, directionScale, _tileFactor);

        for (int i = 0, count = _scalableSprites.Length; i < count; i++) {
            var sprite = _scalableSprites[i];
            var initialSingleSize = _initialScalableSpriteSizes[i];
            sprite.size = UnityEngine.Vector2.Scale(initialSingleSize, tiledScale);
        }

        if (_preset.direction == Direction.Right) {
            // Keeps the slave at the scaled position: an initial x of 2 with a tiled x scale of
            // 1.5 becomes 3.
            float recyclerSlavePosX = _initialRecyclerSlavePosX * tiledScale.x;
            _recyclerSlaveTransform.ReplaceLocalX(recyclerSlavePosX);
        }
    }

    private void InitScalableSprites() {
        int count = _scalableSprites.Length;

        _initialScalableSpriteSizes = new UnityEngine.Vector2[count];
        _scalableSpriteTransforms = new UnityEngine.Transform[count];

        for (int i = 0; i < count; i++) {
            var sprite = _scalableSprites[i];
            var initialSize = sprite.size;
            _initialScalableSpriteSizes[i] = initialSize;
            _scalableSpriteTransforms[i] = sprite.transform;
        }
    }

    private void InitRecyclerSlave() {
        _recyclerSlaveTransform = _recyclerSlave.transform;
        // Recorded once, so the Right-direction shift is always measured from the prefab position.
        _initialRecyclerSlavePosX = _recyclerSlaveTransform.localPosition.x;
    }

}
