/*
 * Pooled tree that is switched on when popped and off when pushed. Spawn places it at the given
 * point raised by its parent's world Y, sets the trunk to a rotation from the preset and resets
 * the crown rotation.
 */
using Race.Environment;
using DALRITRO.Utilities;
using UnityEngine;

public class OasisTree : Poolable<OasisTree>
{
    private static readonly Quaternion kQuaternionIdentity = Quaternion.identity;
    
    [SerializeField]
    private OasisTreePreset _preset;

    [SerializeField]
    private Transform _trunkRoot;

    [SerializeField]
    private Transform _crownRoot;
    
    private GameObject _gameObject;

    private Transform _transform;

    private Transform _parent;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        _transform = transform;
        // The parent is cached once, so Spawn measures height from the parent the tree had at
        // instantiation.
        _parent = transform.parent;
    }

    public override void OnPop()
    {
        _gameObject.SetActive(true);
    }

    public override void OnPush()
    {
        _gameObject.SetActive(false);
    }

    public void Spawn(Vector2 point)
    {
        // Point Y is relative to the parent's height, e.g. 1.5 with the parent at Y 2 gives a
        // world Y of 3.5.
        point.y += _parent.position.y;
        _transform.position = point;
        _trunkRoot.rotation = _preset.rotation;
        _crownRoot.rotation = kQuaternionIdentity;
    }
}
