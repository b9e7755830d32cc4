/*
 * Drives the music and ambience for a swamp stretch followed by a boss stretch. Init stores the
 * vehicle and subscribes to its state changes, and OnDestroy unsubscribes. InitIntro sets the
 * intro flag, which Run and RunBoss both read. Run starts the swamp ambience and, on the intro,
 * the swamp theme. RunBoss chains the boss start clip into the boss loop on the audio DSP clock,
 * and StopSwamp fades and detunes the swamp audio. During the boss stretch, crash-like vehicle
 * states fade the boss loop out.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

using Race;

public class ALDAREX_AudioContoller : BaseRaceAudioController
{
    [Header("Swamp Ambience")]
    [SerializeField]
    private AudioSource _swampAmbience = null;
    [SerializeField]
    private float _swampAmbienceFadeOutDelay = 4.0f;
    [SerializeField]
    private float _swampAmbienceFadeOutDuration = 6.0f;

    [Header("Swamp OST")]
    [SerializeField, Optional]
    private AudioSource _swampStart = null;
    [SerializeField]
    private ReschedulableAudioPlayer _swampLoop = null;
    [SerializeField]
    private float _swampLoopFadeOutDuration = 2.0f;
    [SerializeField]
    private float _swampLoopFadeOutDelay = 0.0f;
    [SerializeField]
    private float _swampLoopPitchOutDuration = 2.0f;
    [SerializeField]
    private float _swampLoopPitchOutDelay = 0.0f;
    [SerializeField]
    private float _swampLoopEndPitch = 0.6f;

    [Header("Boss")]
    [SerializeField]
    private AudioSource _bossAmbience = null;

    [SerializeField]
    private ReschedulableAudioPlayer _bossStart = null;
    [SerializeField]
    private ReschedulableAudioPlayer _bossLoop = null;

    [SerializeField]
    private float _bossInDelay = 0.0f;
    [SerializeField]
    private float _bossLoopFadeOutDuration = 1.0f;

    private BaseVehicleController _vehicle = null;

    private bool _isIntro = false;

    #region Unity Events
    private void OnDestroy()
    {
        Unsubscribe();
    }
    #endregion

    #region IRaceAudioController
    public override void Init(BaseVehicleController vehicle)
    {
        _vehicle = vehicle;

        Subscribe();
    }
    #endregion

    public void InitIntro(bool isIntro)
    {
        _isIntro = isIntro;
    }

    public override void Run()
    {
        _swampAmbience.Play();

        // Outside the intro only the ambience starts here; the swamp theme is started only on the
        // intro.
        if(_isIntro)
        {
            bool anyPlay = false;

            if (null != _swampStart)
            {
                AudioClip start = _swampStart.clip;

                if (null != start)
                {
                    anyPlay = true;

                    // The loop is scheduled on the DSP clock to begin when the start clip ends:
                    // with a 5 s start clip at dspTime 100, the loop is set for 105 while the
                    // start clip plays now.
                    double startLength = start.GetPreciseLength();
                    double dspTime = dspTime = AudioSettings.dspTime + startLength;

                    PlaySwampOstLoop(dspTime);
                    _swampStart.Play();
                }
            }

            // Fallback when there is no start source or it has no clip: the loop plays at once.
            if(!anyPlay)
            {
                PlaySwampOstLoop();
            }
        }
    }

    public void RunBoss()
    {
        double startLength = _bossStart.length;
        // Only the intro waits _bossInDelay before the boss start clip; otherwise the clip plays
        // immediately.
        double delay = _isIntro ? _bossInDelay : 0.0;
        double dspTime = AudioSettings.dspTime + delay;

        if(delay > 0.0)
        {
            _bossStart.PlayScheduled(dspTime);
        }
        else
        {
            _bossStart.source.Play();
        }

        // The loop follows the start clip on the DSP clock: with delay 2, length 10 and dspTime
        // 50, the start plays at 52 and the loop at 62. A positive time makes PlayBossOstLoop
        // schedule rather than play at once.
        PlayBossOstLoop(dspTime + startLength);
        _bossAmbience.Play();
    }

    public void StopSwamp()
    {
        // Ambience and loop each fade with their own duration and delay, and a DOTween tween also
        // glides the loop's pitch to _swampLoopEndPitch after its own delay.
        _swampAmbience.FadeOut(_swampAmbienceFadeOutDuration, _swampAmbienceFadeOutDelay);

        _swampLoop.source.FadeOut(_swampLoopFadeOutDuration, _swampLoopFadeOutDelay);
        _swampLoop.source.DOPitch(_swampLoopEndPitch, _swampLoopPitchOutDuration).SetDelay(_swampLoopPitchOutDelay);
    }

    /// <summary>
    /// Any non-positive time, including the default -1, means play now; a positive value is a
    /// DSP-clock time to schedule at.
    /// </summary>
    private void PlaySwampOstLoop(double time = -1.0)
    {
        if(time > 0.0)
        {
            _swampLoop.PlayScheduled(time);
        }
        else
        {
            _swampLoop.source.Play();
        }
    }

    private void PlayBossOstLoop(double time = -1.0)
    {
        if (time > 0.0)
        {
            _bossLoop.PlayScheduled(time);
        }
        else
        {
            _bossLoop.source.Play();
        }
    }
    
    private void FadeBossOst()
    {
        // Only the volume is tweened to zero; the source is not stopped.
        _bossLoop.source.DOFade(0.0f, _bossLoopFadeOutDuration);
    }

    #region Event Handlers
    private void OnVehicleStateChange(VehicleState state)
    {
        // Ignored while this component is disabled, so a disabled controller leaves the boss loop
        // alone.
        if(!enabled)
        {
            return;
        }

        switch (state)
        {
            case VehicleState.Crashed:
            case VehicleState.RolledBack:
            case VehicleState.AlmostStuck:
            case VehicleState.Fallen:
                FadeBossOst();
                break;
        }
    }
    #endregion

    #region Subscription
    private void Subscribe()
    {
        _vehicle.onStateChanged += OnVehicleStateChange;
    }

    private void Unsubscribe()
    {
        // Guards the case where OnDestroy runs but Init never set a vehicle.
        if(null != _vehicle)
        {
            _vehicle.onStateChanged -= OnVehicleStateChange;
        }
    }
    #endregion
}
