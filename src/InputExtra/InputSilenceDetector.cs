/*
 * Fires onSilence while no input has been recorded for silenceDuration seconds, checking on a
 * repeating CooldownTimer rather than every frame. Run starts the timer at the update rate. Each
 * time the timer finishes, OnTimerDone restarts it and compares InputManager.I's unscaled time
 * with its last active time plus the silence duration. The callback repeats on every tick for as
 * long as the silence lasts, until Stop or Dispose.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace InputExtra
{
    public class InputSilenceDetector : IDisposable
    {
        private const float kDefaultUpdateRate = 1f;

        public Action onSilence;

        public bool                isActive        { get { return _timer != null && _timer.isRunning; }    }
        /// <summary>
        /// The setter never lets the duration drop below the update rate. For example, with a rate
        /// of 1 a requested 0.5 becomes 1, because silence can only be noticed once per tick.
        /// </summary>
        public float               silenceDuration { get { return _silenceDuration; } set { _silenceDuration = Math.Max(value, _updateRate); } }

        private InputManager         _manager;     
        private CooldownTimer      _timer;
        private float              _silenceDuration;
        private float              _lastActiveTime;
        private float              _updateRate = kDefaultUpdateRate;

        public InputSilenceDetector()
        {
            _manager = InputManager.I;
            _timer = new CooldownTimer();
            _timer.onDone += OnTimerDone;
        }

        public void Dispose()
        {
            _timer.onDone -= OnTimerDone;
            _timer.Dispose();
        }

        /// <summary>
        /// The update rate is stored before silenceDuration is assigned so that the clamp in the
        /// setter uses the new rate, not the previous one.
        /// </summary>
        public void Run(float silenceDuration, float updateRate = kDefaultUpdateRate)
        {
            _updateRate = updateRate;
            this.silenceDuration = silenceDuration;
            _timer.Run(_updateRate, true);
        }

        public void Stop()
        {
            _timer.Stop();
        }

        /// <summary>
        /// Silent when now is strictly past lastActiveTime + duration. For example, with last
        /// activity at 10 and a duration of 3, this is false at 13 and true at 13.1.
        /// </summary>
        private bool CheckInputSilence()
        {
            var time = _manager.unscaledTime;
            var lastActiveTime = _manager.lastActiveTime;
            var inputSilenceTime = lastActiveTime + _silenceDuration;
            return time > inputSilenceTime;
        }

        private void HandleInput()
        {
            var noInput = CheckInputSilence();
            if (noInput)
            {
                onSilence.InvokeSafe();
            }
        }

        private void OnTimerDone()
        {
            // The timer is restarted before the callback runs, so a Stop() called from an
            // onSilence handler still ends the polling.
            _timer.Run(_updateRate, true);
            HandleInput();
        }

        /// <summary>
        /// Lets callers write if (detector) as shorthand for a null check.
        /// </summary>
        public static implicit operator bool(InputSilenceDetector self)
        {
            return self != null;
        }
    }
}
