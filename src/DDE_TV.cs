/*
 * Runs the TV's animator and audio for a TV show or a game, driven by scene events. A choice popup
 * answer picks the content and watch mode. The manager's TV-interaction request or a TV state
 * change applies that choice to the animator, and an eclipse fade or challenge leave shuts it
 * down. Outside Alone mode, a 3 or 6 second timer raises interactionFinished and fades the primary
 * audio. Animation events start the game, game-loop and show sounds; the show sounds run an
 * endless fade cycle on a randomly chosen source.
 */
using System;
using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class DDE_TV : MonoBehaviour
{
    /// <summary>
    /// Long is declared equal to Default, so both hold the value 0 and cannot be told apart.
    /// </summary>
    public enum Duration { Default, Short, Long = Default }
    public enum WatchMode { Alone, Default, Cut }

    private const float kWatchTvTime = 3f;
    private const float kPlayGameTime = 6f;
    private static readonly int kTvShowBoolHash = Animator.StringToHash("IsTvShowing");
    private static readonly int kGameShowBoolHash = Animator.StringToHash("IsGameShowing");
    [SerializeField]
    private Animator _animator;
    [Header("Audio")]
    [SerializeField]
    private FloatRange _tvShowFadeDurationRange = new FloatRange(5f, 10f);
    [SerializeField]
    private FloatRange _tvShowFadeDelayRange = new FloatRange(3f, 5f);
    [SerializeField]
    private AudioSource _primaryAudioSource;
    [SerializeField]
    private AudioSource _secondaryAudioSource;
    [SerializeField]
    private AudioClip _gameStartClip;
    [SerializeField]
    private AudioClip _gameLoopClip;
    [SerializeField]
    private AudioClip _tvMusicClip;
    [SerializeField]
    private AudioClip _tvCrowdClip;
    /// <summary>
    /// _currentTvAnimBool is the animator bool to show now; _lastAnimBool is the one to clear when
    /// it is applied.
    /// </summary>
    private int _currentTvAnimBool;
    private int _lastAnimBool;
    /// <summary>
    /// Defaults to Alone, so no completion timer is scheduled until SetWatchMode picks another
    /// mode.
    /// </summary>
    private WatchMode _watchMode;
    private Action _updater;
    private Coroutine _interactionCoroutine;
    private float _defaultVolume;
    private AudioSource _fadeAudioSource;
    private Tween _fadeAudioSourceTween;
    public static event Action<Duration> interactionFinished;
    public bool isWorking { get; private set; }

    /// <summary>
    /// Subscribing touches the manager singleton, so the manager must be reachable in this Awake.
    /// The TV then starts working with the show bool as both current and last.
    /// </summary>
    private void Awake()
    {
        Subscribe();
        IntroTvLaunch();
        CaptureDefaultVolume();
    }

    private void CaptureDefaultVolume()
    {
        _defaultVolume = _primaryAudioSource.volume;
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void IntroTvLaunch()
    {
        isWorking = true;
        _currentTvAnimBool = _lastAnimBool = kTvShowBoolHash;
    }

    private void Subscribe()
    {
        DDE_ChoicePopup.choisePopupAnswered += OnChoisePopupAnswered;

        UnitySemiSingleton<DDE_Manager>.I.sceneEventRaised += OnSceneEventRaised;
        DDE_MummyAnimEventHandler.tvStateChanged += OnTvStateChanged;
        DDE_ScreenEclipse.eclipseFaded += OnEclipseFaded;
        UnitySemiSingleton<DDE_Manager>.I.onChallengeLeft += OnChallendgeLeaved;
    }

    private void Unsubscribe()
    {
        DDE_MummyAnimEventHandler.tvStateChanged -= OnTvStateChanged;
        DDE_ChoicePopup.choisePopupAnswered -= OnChoisePopupAnswered;
        DDE_ScreenEclipse.eclipseFaded -= OnEclipseFaded;

        // Static events are always removed; the manager's events are removed only while the
        // manager still exists.
        if(!UnitySemiSingleton<DDE_Manager>.isDestroyed)
        {
            UnitySemiSingleton<DDE_Manager>.I.onChallengeLeft -= OnChallendgeLeaved;
            UnitySemiSingleton<DDE_Manager>.I.sceneEventRaised -= OnSceneEventRaised;
        }
    }

    private void OnEclipseFaded(DDE_ScreenEclipse.Mode eclipseMode, Duration tvMode)
    {
        // Only the From mode switches the TV off; with isWorking false, the update below clears
        // the bools and schedules nothing.
        if(eclipseMode == DDE_ScreenEclipse.Mode.From)
        {
            UpdateTvState(false);
            UpdateCurrentInteractionState();
        }
    }

    private void OnChallendgeLeaved()
    {
        _animator.SetBool(_currentTvAnimBool, false);
        _animator.SetBool(kTvShowBoolHash, true);
        // Stops any pending completion, so interactionFinished is not raised after leaving.
        StopInteractionInvoke();
    }

    public void SetWatchMode(WatchMode mode)
    {
        _watchMode = mode;
        if(mode == WatchMode.Alone)
        {
            _currentTvAnimBool = kTvShowBoolHash;
        }
    }

    private void OnSceneEventRaised(DDE_SceneEvent sceneEvent)
    {
        if(sceneEvent == DDE_SceneEvent.ChuRequestedTvInteraction)
        {
            UpdateCurrentInteractionState();
        }
    }

    private void AnimEvent_GameStarted()
    {
        PlayGameStartSound();
    }

    private void AnimEvent_GameLoopStarted()
    {
        PlayGameLoopSound();
    }

    private void AnimEvent_TvShowStarted()
    {
        // Keeps a repeated event from restarting the show sounds while the primary source is
        // already playing.
        if(_primaryAudioSource.isPlaying)
        {
            return;
        }
        PlayTvShowSounds();
    }

    private void AnimEvent_GameOn()
    {
        StopAudioSources();
    }

    private void OnTvStateChanged()
    {
        UpdateTvState(!isWorking);
        UpdateCurrentInteractionState();
    }

    private void OnChoisePopupAnswered(DDE_ChoiseAnswer answer)
    {
        // AcceptTv only queues the show bool and leaves isWorking as it is. Neither branch touches
        // the animator; that waits for UpdateCurrentInteractionState.
        switch(answer)
        {
            case DDE_ChoiseAnswer.AcceptTv:
                SetCurrentTvParameter(kTvShowBoolHash);
                break;
            case DDE_ChoiseAnswer.AcceptGame:
            case DDE_ChoiseAnswer.AcceptGameCut:
                WatchMode mode = (answer == DDE_ChoiseAnswer.AcceptGameCut ? WatchMode.Cut : WatchMode.Default);
                UpdateTvState(true);
                SetWatchMode(mode);
                SetCurrentTvParameter(kGameShowBoolHash);
                break;
        }
    }
    
    private void UpdateCurrentInteractionState()
    {
        // Clears first, then sets: when last and current are the same bool, as after Awake, the
        // reverse order would leave it false.
        _animator.SetBool(_lastAnimBool, false);
        _animator.SetBool(_currentTvAnimBool, isWorking);
        if(!isWorking || _watchMode == WatchMode.Alone)
        {
            return;
        }
        // Example: a game accepted with AcceptGameCut gives 6 seconds and Duration.Short; a TV
        // show in Default mode gives 3 seconds and Duration.Default.
        float duration = (_currentTvAnimBool == kTvShowBoolHash ? kWatchTvTime : kPlayGameTime);
        Duration interactionMode = (_watchMode == WatchMode.Cut ? Duration.Short : Duration.Default);
        // The returned coroutine is kept so StopInteractionInvoke can stop it.
        _interactionCoroutine =  CoroutineUtility.Invoke(this, ()=> OnInteractionComplete(interactionMode), duration);
    }

    private void OnInteractionComplete(Duration mode)
    {
        DelegateUtility.InvokeSafe(interactionFinished, mode);
        FadeAudioVolume();
    }

    private void UpdateTvState(bool isOn)
    {
        isWorking = isOn;
        if(!isWorking)
        {
            StopAudioSources();
        }
    }

    private void SetCurrentTvParameter(int animBool)
    {
        _lastAnimBool = _currentTvAnimBool;
        _currentTvAnimBool = animBool;
    }

    private void StopInteractionInvoke()
    {
        if(_interactionCoroutine != null)
        {
            StopCoroutine(_interactionCoroutine);
        }
    }

    /// <summary>
    /// This fade is not stored in _fadeAudioSourceTween, so DestroyTween does not stop it.
    /// </summary>
    private void FadeAudioVolume()
    {
        // OnFadeVolumeComplete restores the default volume captured in Awake after the fade to zero.
        _primaryAudioSource.DOFade(0f, 0.5f).OnComplete(OnFadeVolumeComplete);
    }

    private void OnFadeVolumeComplete()
    {
        _primaryAudioSource.Stop();
        _primaryAudioSource.volume = _defaultVolume;
    }

    private void PlayGameStartSound()
    {
        _primaryAudioSource.loop = false;
        _primaryAudioSource.clip = _gameStartClip;
        _primaryAudioSource.Play();
    }

    private void PlayGameLoopSound()
    {
        // If the non-looping start clip is still playing, this call leaves it running and does not
        // start the loop.
        if(_primaryAudioSource.isPlaying)
        {
            return;
        }
        _primaryAudioSource.loop = true;
        _primaryAudioSource.clip = _gameLoopClip;
        _primaryAudioSource.Play();
    }

    private void PlayTvShowSounds()
    {
        _primaryAudioSource.loop = true;
        _primaryAudioSource.clip = _tvCrowdClip;
        _primaryAudioSource.Play();

        _secondaryAudioSource.loop = true;
        _secondaryAudioSource.clip = _tvMusicClip;
        _secondaryAudioSource.Play();
        FadeInTvAudioSource();
    }

    private void StopAudioSources()
    {
        _primaryAudioSource.Stop();
        _secondaryAudioSource.Stop();
        // Both sources return to the volume captured from the primary source, undoing any fade in
        // progress.
        _primaryAudioSource.volume = _defaultVolume;
        _secondaryAudioSource.volume = _defaultVolume;
        DestroyTween();
    }

    /// <summary>
    /// Lowers one randomly chosen source to silence over 5 to 10 seconds (default ranges). On
    /// completion, FadeOutTvAudioSource waits 3 to 5 seconds and raises that source back to the
    /// default volume. That in turn calls this method again, which picks a source anew. The cycle
    /// runs until StopAudioSources calls DestroyTween.
    /// </summary>
    private void FadeInTvAudioSource()
    {
        float duration = _tvShowFadeDurationRange.Random();

        _fadeAudioSource = RandomUtility.trueOrFalse ? _primaryAudioSource : _secondaryAudioSource;
        DestroyTween();
        _fadeAudioSourceTween = _fadeAudioSource.DOFade(0f, duration).OnComplete(FadeOutTvAudioSource);
    }

    private void FadeOutTvAudioSource()
    {
        float duration = _tvShowFadeDurationRange.Random();
        float delay = _tvShowFadeDelayRange.Random();
        DestroyTween();
        _fadeAudioSourceTween = _fadeAudioSource.DOFade(_defaultVolume, duration).OnComplete(FadeInTvAudioSource).SetDelay(delay);
    }

    private void DestroyTween()
    {
        _fadeAudioSourceTween.KillSafe(false);
    }
}
