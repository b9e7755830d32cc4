/*
 * Places a hanging tree raised by the preset height offset and scales its root by the preset scale
 * in x and y, keeping z at 1. Pushing hides the object and popping shows it.
 */
using UnityEngine;

public class HangingTree : EnvironmentItem
{

    [SerializeField]  private   Transform _root;
    [SerializeField]  private   HangingTreePreset _preset;


    private GameObject _gameObject;


    public override void OnInstantiate() {
        base.OnInstantiate();
        _gameObject = gameObject;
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

        var scale = _preset.scale;
        _root.localScale = new UnityEngine.Vector3(scale, scale, 1f);
    }

}
