/*
 * Usual race manager that also hands the vehicle to an event gate trigger after the base start has
 * run, and can switch off a set of environment generators on demand.
 */
using UnityEngine;

public class KCR_Manager : BaseUsualRaceManager
{
    [Header("KCR Spec.")]
    [SerializeField]
    private Race.KCEGate_Trigger _eventGateTrigger = null;

    [SerializeField]
    protected TickableGenerator[] _hiddableEnvironmentGenerators = null;

    public void HideEnvironment()
    {
        for (int i = 0, count = _hiddableEnvironmentGenerators.Length; i < count; i++)
        {
            _hiddableEnvironmentGenerators[i].enabled = false;
        }
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        _eventGateTrigger.Init(_vehicle);
    }
}
