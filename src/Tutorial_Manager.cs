/*
 * After the base start, fades the eclipse with the start preset and no completion callback, then
 * gives the vehicle to the tutorial scenario and runs it.
 */
using UnityEngine;

using Race;

public class Tutorial_Manager : BaseRaceManager
{
    [Header("Tutorial Spec.")]
    [SerializeField]
    private EclipsePreset _startEclipsePreset;

    [SerializeField]
    private BaseTutorialScenarioController _scenarioController;

    protected override void StartInternal()
    {
        base.StartInternal();

        FadeEclipseOut();

        _scenarioController.Init(_vehicle);
        _scenarioController.Run();
    }

    private void FadeEclipseOut()
    {
        EclipseHelper.Fade(_eclipse, _startEclipsePreset, null);
    }
}
