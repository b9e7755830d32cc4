/*
 * Places a hanging rock raised by the preset height offset, then gives its root a random, snapped,
 * uniform scale and the preset rotation. Pushing and popping toggle the object's active state.
 */
using UnityEngine;

public class HangingRock : EnvironmentItem {


    [SerializeField]  private   UnityEngine.Transform       _root;
    [SerializeField]  private   HangingRockPreset           _preset;

    [SerializeField]  private   FloatRange _scaleRange = new FloatRange(0.5f, 1f);


    private UnityEngine.GameObject _gameObject;


    public override void OnInstantiate() {
        base.OnInstantiate();
        _gameObject = gameObject;
    }


    /// <summary>
    /// Each read draws a new value and snaps it to the nearest multiple of the preset step, which
    /// must be nonzero: 0.73 with step 0.25 gives 0.75.
    /// </summary>
    private float scale {
        get {
            float scale = _scaleRange.Random();

            float scaleStep = _preset.scaleStep;
            scale = Mathf.Round(scale / scaleStep) * scaleStep;

            return scale;
        }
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
        point.y += _preset.heightOffset;
        base.OnSpawn(point, pathGenerator);

        // Read once so that x and y share the same draw.
        var scale = this.scale;
        _root.localScale = new UnityEngine.Vector3(scale, scale, 1f);
        _root.localRotation = _preset.rotation;
    }

}
