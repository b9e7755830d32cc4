/*
 * A rope element whose sprite is aimed using world positions instead of local ones. Its redraw is
 * triggered by changes to _selfTransform rather than to the element transform, and the last
 * rotation is kept in _rotation.
 */
using UnityEngine;

public class RME_WeightRopeElement : RME_RopeElement {
    #region Non-public fields
    [SerializeField] private Transform _selfTransform = null;

    private Quaternion _rotation = default(Quaternion);
    #endregion

    #region Base class overrides
    protected override void UpdateSpriteTransform() {
        var direction = _connectedTransform.position - _elementTransform.position;
        _rotation = Quaternion.LookRotation(Vector3.forward, direction);

        _rendererTransform.SetPositionAndRotation(_elementTransform.position, _rotation);
    }

    protected override bool IsChanged() {
        return _selfTransform.hasChanged;
    }

    protected override void ClearTransformChangedStatus() {
        _selfTransform.hasChanged = false;
    }
    #endregion
}
