/*
 * Single-collider trigger part: Awake caches the attached Collider2D and moves the object to the
 * ObstaclePass layer, and state reads or sets that collider's enabled flag.
 */
using UnityEngine;
public abstract class BaseObstaclePassTriggerPart : BaseObstaclePassTrigger
{
    protected Collider2D _trigger;
    public Collider2D trigger { get { return _trigger; } }
    public override bool state
    {
        get { return _trigger.enabled; }
        set { _trigger.enabled = value; }
    }

    private void Awake()
    {
        _trigger = GetComponent<Collider2D>();
        gameObject.layer = SmartTagsAndLayers.Layers.ObstaclePass.Get;
    }
}
