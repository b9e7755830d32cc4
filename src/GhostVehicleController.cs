/*
 * Makes a crashed ghost vehicle keep flying instead of stopping at once. HandleCrash disables the
 * body trigger and starts KeepInAir, which turns off the ride effect and lets FixedUpdate keep
 * calling Move while crashed. When AnimEvent_CrashComplete sets _crashComplete, movement stops and
 * CrashInternal runs. Crash handling does nothing while the component is disabled.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;
using Race.VFX;

public class GhostVehicleController : BaseWheelVehicleController
{
    [Header("Crash")]
    [SerializeField]
    private float _driverCrashSpeedFactor = 0.5f;

    private bool _crashComplete;
    private bool _moveAlive;

    public override BaseDriverCrashThrowController InstantiateDriverCrashThrowController(GameObject target)
    {
        GhostDriverCrashThrowController controller = target.AddComponent<GhostDriverCrashThrowController>();
        controller.Init(_driverCrashSpeedFactor);

        return controller;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (_moveAlive && VehicleState.Crashed == _state)
        {
            Move();
        }
    }

    protected override void HandleCrash()
    {
        if (enabled)
        {
            base.HandleCrash();
            _bodyTrigger.state = false;
            StartCoroutine(KeepInAir());
        }
    }

    private IEnumerator KeepInAir()
    {
        _moveAlive = true;
        _rideEffectController.isActive = false;

        while (!_crashComplete)
        {
            yield return null;
        }

        _moveAlive = false;
        CrashInternal();
    }

    #region Animation events

    private void AnimEvent_CrashComplete()
    {
        // The flag is never cleared, so any later KeepInAir finishes at once.
        _crashComplete = true;
    }

    #endregion Animation events
}
