/*
 * Passes the race vehicle to the event gate trigger once the base race has started.
 */
using Race;
using UnityEngine;

public partial class GFR_Manager : BaseUsualRaceManager
{
    [Header("GFR Spec.")]
    [SerializeField] private GFEGate_Trigger _eventGateTrigger = null;

    protected override void StartInternal()
    {
        base.StartInternal();

        _eventGateTrigger.Init(vehicle);
    }
}
