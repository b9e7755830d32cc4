/*
 * Classifies colliders entering a separate trigger on a rolling stone and reports the result to
 * the Action<bool> stored by Init. A vehicle body reports false, a goat reports true, and any
 * other tag is ignored. The trigger collider is exposed read-only and can be switched on or off
 * through state.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace Obstacles.RollingStonesInternal
{
  public class RollingStoneVehicleTrigger : MonoBehaviour
  {
    public Collider2D trigger
    {
      get { return _trigger; }
    }

    public bool state
    {
      get { return _trigger.enabled; }
      set { _trigger.enabled = value; }
    }

    [SerializeField]
    private Collider2D _trigger;

    private Action<bool> _onHit;

    public void Init(Action<bool> onHit)
    {
      _onHit = onHit;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
      switch (GetHitType(other))
      {
        case HitType.None:
          break;
        case HitType.Unsafe:
          // In RollingStoneDamager.OnHit, false makes the stone jump instead of self-destructing.
          DelegateUtility.InvokeSafe(_onHit, false);
          break;
        case HitType.Safe:
          DelegateUtility.InvokeSafe(_onHit, true);
          break;
        default:
          break;
      }
    }

    private enum HitType
    {
      Unsafe,
      Safe,
      None,
    }

    /// <summary>
    /// Tags are checked in order: vehicle body first, then goat, and anything else falls through to
    /// None.
    /// </summary>
    private static HitType GetHitType(Component component)
    {
      if (component.CompareTag("VehicleBody"))
      { 
        return HitType.Unsafe;
      }

      if (component.CompareTag("Goat"))
      {
        return HitType.Safe;
      }

      return HitType.None;
    }
  }
}
