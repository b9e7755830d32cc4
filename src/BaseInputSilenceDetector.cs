/*
 * Polls for input silence on a repeating timer. Each time the timer finishes, the subclass check
 * runs, onSilence fires if the check reports silence, and the timer starts again. Run starts
 * polling, Stop halts it, and Dispose also detaches the timer handler.
 */
using Rewired;
using System;
using UnityEngine;
using DALRITRO.Utilities;

public abstract class BaseInputSilenceDetector : IDisposable
{
  protected const float kUpdateRate = 1;

  protected ReInput.ControllerHelper _controllers;
  protected CooldownTimer _timer;
  protected float _silenceDuration;

  public Action onSilence;
  public float silenceDuration
  {
    get => _silenceDuration;
    // The value is clamped to at least kUpdateRate, so 0.3 becomes 1. The constructor stores its
    // value without this clamp.
    set => _silenceDuration = Math.Max(kUpdateRate, value);
  }

  protected abstract bool CheckInputSilence();

  protected BaseInputSilenceDetector(ReInput.ControllerHelper controllers, float silenceDuration)
  {
    _controllers = controllers;
    _silenceDuration = silenceDuration;

    _timer = new CooldownTimer();
    _timer.onDone += OnTimerDone;
  }

  public void Dispose()
  {
    Stop();
    _timer.onDone -= OnTimerDone;
  }

  public void Run(float updateRate = kUpdateRate)
  {
    _timer.Run(updateRate, true, false);
  }

  public void Stop()
  {
    _timer.Stop();
  }

  protected virtual void HandleInput()
  {
    if (CheckInputSilence())
      onSilence.InvokeSafe();
  }

  protected void OnTimerDone()
  {
    HandleInput();
    _timer.Run(kUpdateRate, true, false);
  }

  public static implicit operator bool(BaseInputSilenceDetector self) => self != null;
}
