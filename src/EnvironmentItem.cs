/*
 * Pooled environment piece: it caches its transform when created, and OnSpawn places it at the
 * given point, optionally leaving its Z position unchanged.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class EnvironmentItem : PoolRecyclable<EnvironmentItem> {
    [SerializeField]
    protected bool _keepZPos = false;
    /// <summary>
    /// Set in both Awake and OnInstantiate so that OnSpawn has it however the item was created.
    /// </summary>
    protected Transform _transform;

    /// <summary>
    /// Both values are zero here; subclasses override them.
    /// </summary>
    public virtual float cameraDeadZone => 0;
    public virtual float parallaxCompensationFactor => 0;

    protected virtual void Awake() {
        _transform = transform;
    }

    public override void OnInstantiate() {
        base.OnInstantiate();
        _transform = transform;
    }

    public override void OnPush() {
    }

    public virtual void OnSpawn(Vector3 point, BasePathGenerator pathGenerator) {
        if (_keepZPos) {
            _transform.ReplaceXY((Vector2)point);
        }
        else {
            _transform.position = point;
        }
    }
}
