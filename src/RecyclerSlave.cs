/*
 * Trigger part of a recyclable object. Awake caches its 2D collider and sets the slave layer. Init
 * stores the owner, and OnRecycle forwards to the owner's Recycle.
 */
using UnityEngine;

public class RecyclerSlave : MonoBehaviour
{
    public Collider2D trigger { get { return _trigger; } }
    public bool state { get { return _trigger.enabled; } set { _trigger.enabled = value; } }

    private IRecyclable _owner;
    private Collider2D _trigger;

    private void Awake()
    {
        _trigger = GetComponent<Collider2D>();
        gameObject.layer = SmartTagsAndLayers.Layers.RecyclerSlave.Get;
    }

    /// <summary>
    /// Must be called before OnRecycle, since OnRecycle calls Recycle on _owner.
    /// </summary>
    public void Init(IRecyclable owner)
    {
        _owner = owner;
    }

    public void OnRecycle()
    {
        _owner.Recycle();
    }
}
