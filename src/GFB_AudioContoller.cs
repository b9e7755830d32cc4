/*
 * Drives this boss race's sound: ambience, plus a calm track and a boss track, each made of an
 * optional one-shot intro followed by a loop scheduled on the DSP clock. Init stores the vehicle
 * and subscribes to its state changes so that failure states fade the boss loop, and OnDestroy
 * unsubscribes. InitIntro must be called before Run, because Run starts the calm music only when
 * the intro flag is set. RunBoss and StopCalm are triggered from outside.
 */
using DG.Tweening;
using UnityEngine;

using DALRITRO.Utilities;
using Race;

public class GFB_AudioContoller : BaseRaceAudioController
{
    [Header("Sources")]
    [SerializeField]
    private AudioSource _ambience;

    [Header("Calm")]
    [SerializeField]
    private AudioSource         _calmOstStart;

    [SerializeField]
    private ReschedulableAudioPlayer          _calmOstLoop;

    [Header("Boss")]
    [SerializeField]
    private AudioSource         _bossOstStart;

    [SerializeField]
    private ReschedulableAudioPlayer          _bossOstLoop;

    [SerializeField]
    private AudioSource         _bossOstEnd;

    [Header("Timings")]
    [SerializeField]
    private float               _calmOstLoopFadeOutDuration = 2f;
    
    [SerializeField]
    private float               _bossOstLoopFadeOutDuration = 1f;
    
    [SerializeField]
    private float               _bossOstLoopToEndFadeDuration = 0.1f;

    private BaseVehicleController _vehicle;

    /// <summary>
    /// Set by InitIntro; when false, Run starts only the ambience.
    /// </summary>
    private bool                _isIntro;

    private void OnDestroy() => Unsubscribe();

    public override void Init(BaseVehicleController vehicle)
    {
        _vehicle = vehicle;
        Subscribe();
    }

    public void InitIntro(bool isIntro)
    {
        _isIntro = isIntro;
    }

    public override void Run()
    {
        _ambience.Play();

        if (_isIntro)
        {
            bool playing = false;

            if (null != _calmOstStart)
            {
                var clip = _calmOstStart.clip;

                if (null != clip)
                {
                    playing = true;

                    // The loop's start is the current DSP time plus the intro's length, e.g.
                    // dspTime 10.0 with a 3.5 s intro schedules the loop at 13.5, so it begins as
                    // the intro ends.
                    double clipLength = AudioUtility.GetPreciseLength(clip);
                    double currentTime = AudioSettings.dspTime + clipLength;

                    PlayCalmOstLoop(currentTime);

                    _calmOstStart.Play();
                }
            }

            // No intro source or clip: the loop starts right away.
            if (false == playing)
            {
                PlayCalmOstLoop();
            }
        }
    }

    public void RunBoss()
    {
        bool playing = false;

        if (null != _bossOstStart)
        {
            var clip = _bossOstStart.clip;

            if (null != clip)
            {
                playing = true;

                double clipLength = AudioUtility.GetPreciseLength(clip);
                double currentTime = AudioSettings.dspTime + clipLength;

                PlayBossOstLoop(currentTime);

                _bossOstStart.Play();
            }
        }

        if (false == playing)
        {
            PlayBossOstLoop();
        }
    }

    public void StopCalm()
    {
        // Fades the calm loop's volume to 0 with DOTween over _calmOstLoopFadeOutDuration; the
        // source itself is not stopped here.
        _calmOstLoop.source.DOFade(0, _calmOstLoopFadeOutDuration);
    }

    /// <summary>
    /// A negative time (the default) plays the source at once; any non-negative value is used as a
    /// DSP-clock start time.
    /// </summary>
    private void PlayCalmOstLoop(double time = -1)
    {
        if (time >= 0)
        {
            _calmOstLoop.PlayScheduled(time);
        }
        else _calmOstLoop.source.Play();
    }

    private void PlayBossOstLoop(double time = -1)
    {
        if (time >= 0)
        {
            _bossOstLoop.PlayScheduled(time);
        }
        else _bossOstLoop.source.Play();
    }

    private void FadeBossOst()
    {
        _bossOstLoop.source.DOFade(0, _bossOstLoopFadeOutDuration);
    }

    /// <summary>
    /// With an end clip assigned, the loop fades over the short _bossOstLoopToEndFadeDuration, and
    /// the end clip plays only if the loop is playing and no longer marked as scheduled. Without an
    /// end clip, this falls back to the normal fade.
    /// </summary>
    private void FadeBossOstToEnd()
    {
        if (null != _bossOstEnd)
        {
            var ostLoop = _bossOstLoop.source;
            ostLoop.DOFade(0, _bossOstLoopToEndFadeDuration);

            if (ostLoop.isPlaying && false == _bossOstLoop.isScheduled)
                _bossOstEnd.Play();
        }
        else FadeBossOst();
    }

    /// <summary>
    /// Ignored while the component is disabled. Crashed leads to the end-clip fade, RolledBack,
    /// AlmostStuck and Fallen only fade the loop, and other states do nothing.
    /// </summary>
    private void OnVehicleStateChange(VehicleState state)
    {
        if (false == enabled)
            return;

        switch (state)
        {
            case VehicleState.Crashed:
                FadeBossOstToEnd();
                break;

            case VehicleState.RolledBack:
            case VehicleState.AlmostStuck:
            case VehicleState.Fallen:
                FadeBossOst();
                break;
        }
    }

    private void Subscribe()
    {
        _vehicle.onStateChanged += OnVehicleStateChange;
    }

    private void Unsubscribe()
    {
        // OnDestroy can run without Init ever having set the vehicle.
        if (null != _vehicle)
        {
            _vehicle.onStateChanged -= OnVehicleStateChange;
        }
    }
}
