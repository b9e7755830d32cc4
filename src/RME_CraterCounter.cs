/*
 * Counts particle collisions on a collider that is enabled only while a callback is armed through
 * InvokeOnTrigger. Reaching the threshold invokes the callback once and disarms the counter.
 */
using System;
using UnityEngine;
using Serialization = UnityEngine.Serialization;

public class RME_CraterCounter : MonoBehaviour
{
    [SerializeField] private Collider2D _collider;
    [SerializeField] [Serialization.FormerlySerializedAs("_treshold")] private int _threshold = 10;

    private int _collisions;
    private bool _isCount;
    private Action _callback;

    public void InvokeOnTrigger(Action action)
    {
        _isCount = true;
        _callback = action;
        EnableCollider(true);
    }

    public void RefreshCounter()
    {
        _collisions = 0;
        _isCount = false;
        _callback = null;
        EnableCollider(false);
    }

    private void OnParticleCollision(GameObject a)
    {
        if (!_isCount)
        {
            return;
        }

        _collisions += 1;

        if (_collisions >= _threshold)
        {
            RaiseCallback();
        }
    }

    /// <summary>
    /// The reset runs after the callback, so if the callback re-arms the counter, its new callback
    /// is cleared and the collider is disabled again.
    /// </summary>
    private void RaiseCallback()
    {
        _callback?.Invoke();
        RefreshCounter();
    }

    private void EnableCollider(bool isEnabled) => _collider.enabled = isEnabled;
}
