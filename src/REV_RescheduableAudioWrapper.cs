/*
 * Wraps an AudioSource so scheduled playback survives the master menu. Opening the menu pauses a
 * playing source and clears its scheduled start. Closing it resumes the source and shifts the
 * saved start time by how long the pause lasted, measured in AudioSettings.dspTime. Subclasses can
 * replace pause, unpause and rescheduling, or add work through the Internal hooks.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class REV_RescheduableAudioWrapper : MonoBehaviour
{
    [SerializeField]
    protected AudioSource _audioSource;

    /// <summary>
    /// _startTime is set by PlayScheduled and moved forward by each pause, while the other three
    /// values only measure the latest pause.
    /// </summary>
    protected double _startTime;
    protected double _pauseStartTime;
    protected double _unPauseStartTime;
    protected double _pauseLenght;
    protected bool _isPaused;

    public AudioSource source
    {
        get
        {
            return _audioSource;
        }
    }

    public bool isPaused
    {
        get
        {
            return _isPaused;
        }
    }

    public virtual void PlayScheduled(double dspTime)
    {
        _startTime = dspTime;
        _audioSource.PlayScheduled(_startTime);
    }

    #region MonoBehaviour's functions
    protected void Awake()
    {
        Subscribe();
        CaptureAudioSource();
    }

    protected void OnDestroy()
    {
        UnSubscribe();
    }
    #endregion

    /// <summary>
    /// Falls back to the required AudioSource on this object when none is assigned in the
    /// inspector.
    /// </summary>
    protected void CaptureAudioSource()
    {
        if (!_audioSource)
        {
            _audioSource = GetComponent<AudioSource>();
        }
    }

    protected void Subscribe()
    {
        MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
    }

    protected void UnSubscribe()
    {
        if (!MasterMenu.isDestroyed)
        {
            MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
        }
    }

    protected void OnMasterMenuStateChanged(MasterMenuState state)
    {
        switch (state)
        {
            case MasterMenuState.Open:
                OnMasterMenuPause();
                break;
            case MasterMenuState.Closed:
                OnMasterMenuUnPause();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only a playing source is paused and flagged, so for a silent source the next menu close is
    /// ignored.
    /// </summary>
    protected void OnMasterMenuPause()
    {
        if (!_audioSource.isPlaying)
        {
            return;
        }

        _isPaused = true;

        Pause();
        SetPauseStartTime();
        ResetScheduledPlayTime();

        OnMasterMenuPauseInternal();
    }

    protected void OnMasterMenuUnPause()
    {
        if (!_isPaused)
        {
            return;
        }

        _isPaused = false;

        UnPause();
        SetUnPauseStartTime();
        SetPauseLenght();
        ReschedulePlayTime();

        OnMasterMenuUnPauseInternal();
    }

    protected virtual void OnMasterMenuPauseInternal()
    {

    }

    protected virtual void OnMasterMenuUnPauseInternal()
    {

    }

    protected virtual void UnPause()
    {
        _audioSource.UnPause();
    }

    protected virtual void Pause()
    {
        _audioSource.Pause();
    }

    protected virtual void ResetScheduledPlayTime()
    {
        _audioSource.SetScheduledStartTime(double.MinValue);
    }

    /// <summary>
    /// Example: scheduled at 10.0, paused at 12.0 and resumed at 15.0 gives a pause of 3.0 and a
    /// new start of 13.0. A second pause of 2.0 would move it to 15.0.
    /// </summary>
    protected virtual void ReschedulePlayTime()
    {
        _startTime += _pauseLenght;
        _audioSource.SetScheduledStartTime(_startTime);
    }

    protected void SetPauseStartTime()
    {
        _pauseStartTime = AudioSettings.dspTime;
    }

    protected void SetUnPauseStartTime()
    {
        _unPauseStartTime = AudioSettings.dspTime;
    }

    protected void SetPauseLenght()
    {
        _pauseLenght = _unPauseStartTime - _pauseStartTime;
    }
}
