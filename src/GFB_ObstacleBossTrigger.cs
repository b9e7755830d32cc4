/*
 * Sorts what enters a boss-stage obstacle's box trigger into three callbacks: the bear hull's hit
 * trigger, the dipper, and a bear hit wave recognised by its vehicle damager type. Tags are
 * checked first, so a tagged collider never reaches the damager lookup. The one-argument Init
 * routes all three cases to one handler; the three-argument form lets a null skip a case. The
 * state property enables or disables the collider.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class GFB_ObstacleBossTrigger : MonoBehaviour
{
    [SerializeField] private BoxCollider2D _trigger;

    private Action _onHullTrigger;
    private Action _onDipperTrigger;
    private Action _onHitWaveTrigger;

    #region Properties

    public BoxCollider2D trigger
    {
        get
        {
            return _trigger;
        }
    }

    public bool state
    {
        get
        {
            return _trigger.enabled;
        }
        set
        {
            _trigger.enabled = value;
        }
    }

    #endregion Properties

    // --------------

    public void Init(Action onCommonTrigger)
    {
        _onHullTrigger = onCommonTrigger;
        _onDipperTrigger = onCommonTrigger;
        _onHitWaveTrigger = onCommonTrigger;
    }

    public void Init(Action onHullTrigger, Action onDipperTrigger, Action onHitWaveTrigger)
    {
        _onHullTrigger = onHullTrigger;
        _onDipperTrigger = onDipperTrigger;
        _onHitWaveTrigger = onHitWaveTrigger;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("BearBossHitTrigger"))
        {
            DelegateUtility.InvokeSafe(_onHullTrigger);
        }
        else if (other.CompareTag("BearBossDipper"))
        {
            DelegateUtility.InvokeSafe(_onDipperTrigger);
        }
        else
        {
            // Any other collider counts only if it carries a damager of type BearHitWave.
            var vehicleDamager = VehicleDamagerHelper.GetVehicleDamager(other);
            if (null != vehicleDamager && DamagerType.BearHitWave == vehicleDamager.damagerType)
            {
                DelegateUtility.InvokeSafe(_onHitWaveTrigger);
            }
        }
    }
}
