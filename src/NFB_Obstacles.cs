/*
 * Three obstacle types, each carrying an NFB_BossTrigger that follows the obstacle's life: the
 * trigger is enabled after the base spawn and disabled after the base push. The snowdrift also
 * disables its trigger when it explodes, so an exploded drift no longer fires it.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class NFB_HillObstacle : HillObstacle
{
    [Header("NFB Triggers")]
    [SerializeField]
    private NFB_BossTrigger _bossTrigger;

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);
        // The base spawn runs first, so the obstacle is placed before its trigger goes live.
        _bossTrigger.Enable();
    }

    public override void OnPush()
    {
        base.OnPush();
        _bossTrigger.Disable();
    }
}

public class NFB_IcePitObstacle : IcePitObstacle
{
    [Header("NFB Triggers")]
    [SerializeField]
    private NFB_BossTrigger _bossTrigger;

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);
        _bossTrigger.Enable();
    }

    public override void OnPush()
    {
        base.OnPush();
        _bossTrigger.Disable();
    }
}

public class NFB_SnowdriftObstacle : SnowdriftObstacle
{
    [Header("NFB Triggers")]
    [SerializeField]
    private NFB_BossTrigger _bossTrigger;

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);
        _bossTrigger.Enable();
    }

    public override void OnPush()
    {
        base.OnPush();
        _bossTrigger.Disable();
    }

    protected override void Explode()
    {
        base.Explode();
        _bossTrigger.Disable();
    }
}
