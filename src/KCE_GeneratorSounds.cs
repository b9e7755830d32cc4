/*
 * Plays the generator sounds on the audio DSP clock, triggered by animation events, and keeps that
 * schedule aligned across the pause menu. A generator start schedules the one-shot start clip one
 * second ahead, and schedules the loop source to begin when that clip ends. A generator end plays
 * the end clip and stops the loop. When the master menu opens, the pause time is recorded, the
 * single source is paused, and both scheduled starts are pushed to a time never reached. On close,
 * the pause length is added to both stored start times and they are scheduled again.
 */
using DALRITRO.Utilities;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class KCE_GeneratorSounds : MonoBehaviour
{
    // - FIELDS - - - - - - - - - - - - - -

    // Serialized

    [Header("AudioSources")]
    [SerializeField] private AudioSource _singleAudioSource = null;
    [SerializeField] private AudioSource _loopAudioSource = null;

    [Header("AudioClips")]
    [SerializeField] private AudioClip _powerStartClip = null;
    [SerializeField] private AudioClip _powerOnClip = null;
    [SerializeField] private AudioClip _powerEndClip = null;

    // Private


    private double _powerStartTime;
    /// <summary>
    /// These DSP start times are shared by the initial scheduling and by RescheduleSources, which
    /// shifts them after a pause.
    /// </summary>
    private double _powerLoopTime;

    private double _pauseTime;
    private double _unPauseTime;
    private double _pauseLenght;



    // - UNITY METHODS - - - - - - - - - - - - -

    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        UnSubscribe();
    }


    // - METHODS - - - - - - - - - - - - - - - - -

    // Subscribe/Unsubscribe
    private void Subscribe()
    {
        MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
    }

    private void UnSubscribe()
    {
        if (!MasterMenu.isDestroyed)
        {
            MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
        }
    }

    // MasterMenu
    private void OnMasterMenuStateChanged(MasterMenuState state)
    {
        switch(state)
        {
            case MasterMenuState.Open:
                // The pause time is recorded before the sources are paused and their schedules are
                // cleared.
                SetPauseTime();
                Pause();
                ClearSourcesScheduleTime();
            break;

            case MasterMenuState.Closed:
                // The unpause time must be set before SetPauseLenght, which subtracts the stored
                // pause time from it.
                SetUnPauseTime();
                SetPauseLenght();
                UnPause();
                RescheduleSources();
            break;
        }
    }

    // - Anim Events - - -
    // General
    private void AnimEvent_GeneratorStart()
    {
        SchedulePowerStartClip();
        SchedulePowerOnClip();
    }

    private void AnimEvent_GeneratorEnd()
    {
        _singleAudioSource.clip = _powerEndClip;
        _singleAudioSource.Play();
        _loopAudioSource.Stop();
    }

    // - Sounds - - - - - -

    // Schedule
    private void SchedulePowerStartClip()
    {
        _singleAudioSource.clip = _powerStartClip;

        // One second of DSP lead time gives the scheduled start room to be exact.
        _powerStartTime = AudioSettings.dspTime + 1.0;

        _singleAudioSource.PlayScheduled(_powerStartTime);
    }

    private void SchedulePowerOnClip()
    {
        // For example, a start at DSP time 100.0 with a 2.5 second clip puts the loop at 102.5, so
        // the loop begins right as the start clip ends.
        _powerLoopTime = _powerStartTime + _powerStartClip.length;

        _loopAudioSource.PlayScheduled(_powerLoopTime);
    }

    // Pause/UnPause
    private void Pause()
    {
        _singleAudioSource.Pause();
    }

    private void UnPause()
    {
        _singleAudioSource.UnPause();
    }


    // > Time - - - - -

    // Set
    private void SetPauseTime()
    {
        _pauseTime = AudioSettings.dspTime;
    }

    private void SetUnPauseTime()
    {
        _unPauseTime = AudioSettings.dspTime;
    }

    // Calculate
    private void SetPauseLenght()
    {
        // For example, a menu opened at DSP time 200 and closed at 212 gives a pause length of 12
        // seconds.
        _pauseLenght = _unPauseTime - _pauseTime;
    }

    // Reschedule
    private void RescheduleSources()
    {
        // Continuing the example, a start time of 201 becomes 213 and a loop time of 203.5 becomes
        // 215.5, so the gap between the two clips is kept.
        _powerStartTime += _pauseLenght;
        _powerLoopTime += _pauseLenght;

        _singleAudioSource.SetScheduledStartTime(_powerStartTime);
        _loopAudioSource.SetScheduledStartTime(_powerLoopTime);
    }

    // Clear
    private void ClearSourcesScheduleTime()
    {
        // A time never reached is set so the pending scheduled starts wait for RescheduleSources.
        _singleAudioSource.SetScheduledStartTime(double.MaxValue);
        _loopAudioSource.SetScheduledStartTime(double.MaxValue);
    }
}
