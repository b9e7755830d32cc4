/*
 * Adds a way to switch off every listed environment generator for this race, as part of the same
 * manager class.
 */
using UnityEngine;

public partial class GFR_Manager
{
    [SerializeField] protected TickableGenerator[] _hiddableEnvironmentGenerators = null;

    public void HideEnvironment()
    {
        int count = _hiddableEnvironmentGenerators.Length;
        for (int i = 0; i < count; ++i) {
            _hiddableEnvironmentGenerators[i].enabled = false;
        }
    }
}
