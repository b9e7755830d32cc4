/*
 * Forwards each entry by a Mushroomer-tagged collider to the callback given to Init. The state
 * property switches the collider itself on or off, which turns those entries on or off.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public class MushroomJuiceSpearTrigger : MonoBehaviour
{
    // @formatter:off
    [SerializeField] private Collider2D _trigger;
    // @formatter:on

    private Action _onTrigger;

    public Collider2D trigger => _trigger;

    public bool state
    {
        get => _trigger.enabled;
        set => _trigger.enabled = value;
    }
    
    public void Init(Action onTrigger)
    {
        _onTrigger = onTrigger;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Mushroomer"))
            return;
        _onTrigger.InvokeSafe();
    }
}
