/*
 * Keeps a list of registered 2D bodies so their physics simulation can be switched on or off
 * together with one call.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

public class SandDunesEdgeManager : UnitySemiSingleton<SandDunesEdgeManager>
{
    private List<Rigidbody2D> _bodies = new List<Rigidbody2D>();

    /// <summary>
    /// Empties the list on destroy so the manager keeps no body references after it is gone.
    /// </summary>
    protected override void OnDestroyInternal()
    {
        base.OnDestroyInternal();
        _bodies.ClearIfNotEmpty();
    }

    /// <summary>
    /// Duplicates are not checked, so the same body registered twice is listed twice.
    /// </summary>
    public void Register(Rigidbody2D body)
    {
        _bodies.Add(body);
    }

    public void Unregister(Rigidbody2D body)
    {
        _bodies.RemoveItemBySwap(body);
    }

    /// <summary>
    /// Sets simulated on every registered body. A body destroyed without Unregister stays in the
    /// list.
    /// </summary>
    public void SetState(bool state)
    {
        for (int i = 0, n = _bodies.Count; i < n; i++)
        {
            _bodies[i].simulated = state;
        }
    }
}
