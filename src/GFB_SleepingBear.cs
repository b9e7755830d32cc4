/*
 * Plays the sleeping bear's wake-up. A vehicle entering the trigger fires Shake, the PictureFall
 * animation event fires WakeUp, and the WakeUpEnd event lets the intro camera controller return to
 * the main camera.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class GFB_SleepingBear : MonoBehaviour
{
    /// <summary>
    /// Hashed once, so these strings must match the Animator's trigger names exactly.
    /// </summary>
    private static readonly int kShakeTriggerHash = Animator.StringToHash("Shake");
    private static readonly int kWakeUpTriggerHash = Animator.StringToHash("WakeUp");

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private GFB_VehicleWakeUpTrigger _wakeUpTrigger;

    [SerializeField]
    private GFB_IntroCameraController _cameraController;

    private void Awake()
    {
        _wakeUpTrigger.Init(OnVehicleTrigger);
    }

    private void OnVehicleTrigger()
    {
        _animator.SetTrigger(kShakeTriggerHash);
    }

    private void AnimEvent_PictureFall() // NOTE: REQUIRED: ANIMATION EVENT ON WAKE UP
    {
        _animator.SetTrigger(kWakeUpTriggerHash);
    }

    private void AnimEvent_WakeUpEnd()
    {
        _cameraController.readyForMainSwitch = true;
    }
}
