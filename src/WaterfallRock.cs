/*
 * A pooled rock that the waterfall places in local space, each time with a fresh uniform scale
 * snapped to the preset step. Pushing and popping toggle its active state.
 */
using UnityEngine;

public class WaterfallRock : PoolRecyclable<WaterfallRock> {

    [SerializeField]  private   Transform          _root;
    [SerializeField]  private   WaterfallRockPreset _preset;

    [SerializeField]  private   FloatRange _scaleRange = new FloatRange(0.5f, 1f);


    private GameObject      _gameObject;
    private Transform       _transform;


    public override void OnInstantiate() {
        base.OnInstantiate();
        _gameObject = gameObject;
        _transform = transform;
    }


    private float scale {
        get {
            float scale = _scaleRange.Random();

            float scaleStep = _preset.scaleStep;
            // Snaps to the nearest multiple of the step: 0.62 with step 0.25 gives 0.5.
            scale = Mathf.Round(scale / scaleStep) * scaleStep;

            return scale;
        }
    }


    public override void OnPush() {
        _gameObject.SetActive(false);
    }

    public override void OnPop() {
        base.OnPop();
        _gameObject.SetActive(true);
    }


    public void OnSpawnLocal(Vector3 point) {
        var scale = this.scale;
        _root.localScale = new Vector3(scale, scale, 1f);

        // Sets local position, so the point is relative to the rock's parent.
        _transform.localPosition = point;
    }

}
