/*
 * Trigger collider that runs the Init callback when a collider tagged Hero enters it, then
 * disables itself. It fires only once until state is set back to true.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class GirlfriendQuestDialogueTrigger : MonoBehaviour
{
  [SerializeField] private Collider2D _trigger = null;

  private Action _onHeroTrigger;

  public Collider2D trigger => _trigger;

  public bool state
  {
    get => _trigger.enabled;
    set => _trigger.enabled = value;
  }

  public void Init(Action onVehicleCallback)
  {
    _onHeroTrigger = onVehicleCallback;
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    if (other.CompareTag("Hero"))
    {
      DelegateUtility.InvokeSafe(_onHeroTrigger);
      state = false;
    }
  }
}
