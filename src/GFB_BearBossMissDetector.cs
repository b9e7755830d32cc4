/*
 * Reports a miss when neither the dipper damager nor the hit wave's damager hits the vehicle
 * within a window. Run starts that window, which lasts the hit wave duration plus an extra delay,
 * restarting any earlier run. OnHit marks the current window as hit, and onMiss fires only if no
 * hit arrived before the window closed.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

/// <summary>
/// This is nessary to detect player's missing.
/// </summary>
public class GFB_BearBossMissDetector : MonoBehaviour
{
    private const float KExtraDelay = 0.5f;

    #region API

    public event System.Action onMiss;

    #endregion API

    #region Serializable Fields

    [SerializeField] private GFB_DipperDamager _dipperDamager;
    [SerializeField] private GFB_HitWave _hitWave;

    [SerializeField] private float _extraDelay = KExtraDelay;

    #endregion Serializable Fields

    #region Private Fields

    private Coroutine _runCoroutine;
    private bool _isHit;

    #endregion Private Fields

    #region Unity Methods

    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    #endregion Unity Methods

    #region API

    public void Run()
    {
        CoroutineUtility.StopCoroutineSafe(this, ref _runCoroutine);

        _runCoroutine = StartCoroutine(RunCoroutine());
    }

    #endregion API

    private IEnumerator RunCoroutine()
    {
        // The flag is cleared when each run starts, so a hit from an earlier window does not
        // count.
        _isHit = false;
        // The wave's duration is read when the run starts.
        var delay = _extraDelay + _hitWave.duration;

        yield return new WaitForSeconds(delay);

        if (!_isHit)
        {
            DelegateUtility.InvokeSafe(onMiss);
        }
    }

    #region Events

    private void OnHit()
    {
        _isHit = true;
    }

    private void Subscribe()
    {
        _dipperDamager.onVehicleHit += OnHit;
        _hitWave.damager.onVehicleHit += OnHit;
    }

    private void Unsubscribe()
    {
        _dipperDamager.onVehicleHit -= OnHit;
        _hitWave.damager.onVehicleHit -= OnHit;
    }

    #endregion Events
}
