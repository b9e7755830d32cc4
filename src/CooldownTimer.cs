/*
 * Wraps a DOTween sequence that fires a callback after a delay, tracking running, paused and done
 * flags around it. Run starts or restarts it, Pause and Resume act on the tween, and Stop or
 * Dispose kill it; on completion the onDone event and the per-run callback each fire once. Because
 * keepWaiting stays true until done, a coroutine can yield on the timer.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using System;
using UnityEngine;

/// <summary>
/// For preventing flood actions using one-dimensional timer
/// </summary>
public class CooldownTimer : CustomYieldInstruction, IDisposable
{
    public event Action onDone = default;

    private bool _isDisposed = false;
    private bool _isRunning = false;
    private bool _isPaused = false;
    private bool _isDone = false;
    private Action _onDone = default;
    private Tween _tween = default;

    public bool isDone => _isDone;
    public bool isRunning => _isRunning;
    /// <summary>
    /// Ready when finished or not running; e.g. a paused timer is still running, so it is not
    /// ready.
    /// </summary>
    public bool isReady => _isDone || !_isRunning;
    public bool isPaused => _isPaused;
    public float elaspedTime => (null != _tween && _tween.IsActive()) ? _tween.Elapsed() : 0f;
    public override bool keepWaiting => !_isDone;

    public CooldownTimer() { }

    public CooldownTimer(float delay, bool isIndependentUpdate = false)
    {
        Run(delay, isIndependentUpdate, false, null);
    }

    public void Dispose()
    {
        DisposeInternal();
        GC.SuppressFinalize(this);
    }

    public bool Run(float delay, Action onDone)
    {
        return Run(delay, false, false, onDone);
    }

    public bool Run(float delay, bool isIndependentUpdate, Action onDone)
    {
        return Run(delay, isIndependentUpdate, false, onDone);
    }

    public bool Run(float delay, bool isIndependentUpdate = false, bool reset = false, Action onDone = null)
    {
        // A running timer ignores Run unless reset is true; a reset drops the old per-run callback
        // without calling it.
        if (_isRunning && !reset)
        {
            return false;
        }

        _onDone = onDone;
        _isDone = false;
        _isPaused = false;
        _isRunning = true;

        TweenUtility.KillSafe(_tween, false);
        // The callback sits at time delay in an otherwise empty sequence; passing true to
        // SetUpdate makes it run on unscaled time, ignoring Time.timeScale.
        _tween = DOTween.Sequence().InsertCallback(delay, OnDone).SetUpdate(isIndependentUpdate);

        return true;
    }

    public void Stop()
    {
        _onDone = null;
        // Stopping clears done as well, so keepWaiting stays true and a yielding coroutine waits
        // for a later run to complete.
        _isDone = false;
        _isPaused = false;
        _isRunning = false;

        TweenUtility.KillSafe(_tween, false);
    }

    public bool Pause()
    {
        if (_isRunning && !_isPaused)
        {
            _tween.Pause();
            _isPaused = true;
            return true;
        }

        return false;
    }

    public bool Resume()
    {
        if (_isRunning && _isPaused)
        {
            _tween.Play();
            _isPaused = false;
            return true;
        }

        return false;
    }

    protected virtual void DisposeInternal()
    {
        if (!_isDisposed)
        {
            TweenUtility.KillSafe(_tween, false);
            _isDisposed = true;
        }
    }

    private void OnDone()
    {
        _isDone = true;
        _isRunning = false;

        onDone.InvokeSafe();
        // The event fires before the per-run callback, which is then released.
        _onDone.InvokeSafe();
        _onDone = null;
    }

    ~CooldownTimer()
    {
        DisposeInternal();
    }
}
