/*
 * Wraps a 2D trigger collider that runs the Init callback each time a collider tagged Flamethrower
 * enters it; state arms or disarms it by toggling the collider.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class FrogFlameTrigger : MonoBehaviour
{
  [SerializeField] private Collider2D _trigger = null;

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
    if (other.CompareTag("Flamethrower"))
      DelegateUtility.InvokeSafe(_onTrigger);
  }
}
