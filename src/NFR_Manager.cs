/*
 * A usual race manager that, after the base start, gives the vehicle to the event trigger and can
 * switch off every listed environment generator through HideEnvironment.
 */
using UnityEngine;

using Race;

public class NFR_Manager : BaseUsualRaceManager
{
    [Header("NFR Spec.")]
    [SerializeField]
    private NFE_Trigger _eventTrigger;
    public NFE_Trigger eventTrigger => _eventTrigger;

    [SerializeField]
    protected TickableGenerator[]   _hiddableEnvironmentGenerators;

    public void HideEnvironment()
    {
        // Only disables; nothing here switches them back on.
        for (int i = 0, l = _hiddableEnvironmentGenerators.Length; i < l; i++)
            _hiddableEnvironmentGenerators[i].enabled = false;
    }

    protected override void StartInternal()
    {
        base.StartInternal();
        _eventTrigger.Init(_vehicle);
    }
}
