/*
 * Starts every wave swinging with its own start delay drawn from _delayRange, which puts the waves
 * out of step, and stops them all on request.
 */
using System;
using UnityEngine;

public class RME_WavesManager : MonoBehaviour
{
    #region Non-public members
    [SerializeField] private FloatRange _delayRange = default;
    [SerializeField] public RME_SwingableObject[] _waves;
    #endregion

    #region Public methods
    public void Swing()
    {
        for (int i = 0; i < _waves.Length; i++)
        {
            float delay = _delayRange.Random();
            _waves[i].Swing(delay);
        }
    }

    public void Stop()
    {
        for (int i = 0; i < _waves.Length; i++)
        {
            _waves[i].StopSwing();
        }
    }
    #endregion
}
