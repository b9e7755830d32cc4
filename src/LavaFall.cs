/*
 * Pooled lava fall that is hidden while pooled and registered as hideable. Each spawn sets the
 * animator's Speed parameter from the preset. Hide recycles it once its x passes fromMoment + 0.5.
 */
using UnityEngine;

#pragma warning disable 649

public class LavaFall : EnvironmentItem, IHideableEnvironmentItem
{
    private const float kHideOffset = 0.5f;
    /// <summary>
    /// Hashed once for the type, so spawns never hash the parameter name.
    /// </summary>
    private static readonly int kSpeedFloatHash = Animator.StringToHash("Speed");

    [SerializeField] private Animator _animator;
    [SerializeField] private LavaFallPreset _preset;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        HideableHelper<IHideableEnvironmentItem>.Register(this);
    }

    public override void OnPush()
    {
        base.OnPush();
        gameObject.SetActive(false);
    }

    public override void OnPop()
    {
        base.OnPop();
        gameObject.SetActive(true);
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
    {
        base.OnSpawn(point, pathGenerator);
        _animator.SetFloat(kSpeedFloatHash, _preset.speed);
    }

    public void Hide(float fromMoment)
    {
        if (!isInPool && _transform.position.x > fromMoment + kHideOffset)
        {
            Recycle();
        }
    }
}
