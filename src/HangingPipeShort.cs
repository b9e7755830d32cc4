/// <summary>
/// Spawns like its base pipe, then sets the hole sprite from the shared preset.
/// </summary>
public class HangingPipeShort : HangingPipe {


    [UnityEngine.SerializeField]         private        UnityEngine.SpriteRenderer _hole;


    public override void OnSpawn(UnityEngine.Vector3 point, BasePathGenerator pathGenerator) {
        base.OnSpawn(point, pathGenerator);
        _hole.sprite = _preset.holeSprite;
    }

}
