using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// Same contract as the detonator trigger except Init does not enable the collider.
/// </summary>
public class SleepingBearCollectorTrigger : MonoBehaviour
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
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("CollectableTaker"))
        {
            _onTrigger.InvokeSafe();
        }
    }
}
