/*
 * Usual race manager with a set of environment generators that can all be switched off together,
 * or all set to a given enabled state.
 */
using UnityEngine;

public class SWR_Manager : BaseUsualRaceManager
{
    [Header("SWR Spec.")]
    [SerializeField]
    protected TickableGenerator[] _hiddableEnvironmentGenerators = null;

    public void HideEnvironment()
    {
        for(int i = 0, count = _hiddableEnvironmentGenerators.Length; i < count; i++)
        {
            _hiddableEnvironmentGenerators[i].enabled = false;
        }
    }

    public void SetEnvironmentState(bool state)
    {
        for(int i = 0, count = _hiddableEnvironmentGenerators.Length; i < count; i++)
        {
            _hiddableEnvironmentGenerators[i].enabled = state;
        }
    }
}
