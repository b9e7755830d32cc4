/*
 * A detonator trigger that calls back when a collider tagged CollectableTaker enters. Init stores
 * the callback and also enables the collider; state switches the collider on and off.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SaltDetonatorTrigger : MonoBehaviour
{
    [SerializeField]
    private Collider2D _trigger;

    private System.Action _onTrigger;

    public Collider2D trigger
    {
        get { return _trigger; }
    }

    public bool state
    {
        get { return _trigger.enabled; }
        set { _trigger.enabled = value; }
    }

    public void Init(System.Action onTrigger)
    {
        _onTrigger = onTrigger;

        state = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("CollectableTaker"))
        {
            _onTrigger.InvokeSafe();
        }
    }
}
