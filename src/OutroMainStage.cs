/*
 * Runs the outro's main scene. A coroutine starts the music, runs the eclipse fade-out preset,
 * stands Chu up and plays the outro dialogue, and the dialogue's named events drive the
 * characters, camera, scenery, ambience, weather and post-processing while it plays. Init must run
 * before Run, because Init binds those events to the dialogue player that the coroutine later
 * plays. When the dialogue ends, ambience stops, the completion achievement fires, the outro music
 * replaces the intro and loop parts, and the eclipse fade-in runs before Finish.
 */
using System;
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Weather;

public class OutroMainStage : OutroBaseStage
{
    /// <summary>
    /// Offset, in seconds of DSP time, from the moment the OST starts to the scheduled start of the
    /// loop part.
    /// </summary>
    private const double kIntroPartOstEndTime = 69.666;

    [SerializeField] private float _environmentChangeDuration = 10f;

    [SerializeField] private float _envSoundsChangeDuration = 10f;

    [SerializeField] private float _envSoundsFadeDuration = 1f;

    [SerializeField] private float _introFadeInDuration = 4f;

    [SerializeField] private float _loopFadeOutDuration = 1f;

    [SerializeField] private float _normalToHotBlendDuration = 5f;

    [SerializeField] private float _hotToColdBlendDuration = 5f;

    [SerializeField] private OutroCameraController _cameraController;

    [SerializeField] private WeatherController _weatherController;

    [Header("Characters"), SerializeField] private OutroChu _chu;

    [SerializeField] private OutroCrowman _crowman;

    [Header("Environment"), SerializeField] private GameObject _ocean;

    [SerializeField] private GameObject _vegetation;

    [SerializeField] private SpriteRenderer[] _seagulls;

    [SerializeField] private SpriteRenderer _blueSky;

    [SerializeField] private SpriteRenderer _whiteSky;

    [SerializeField] private SpriteRenderer[] _whiteGround;

    [SerializeField] private SpriteRenderer[] _blueGround;

    [Header("Dialogues"), SerializeField] private BaseDialoguePlayer _dialoguePlayer;

    [SerializeField] private BaseDialogue _outroDialogue;

    [SerializeField] private OutroDialogueEventContainer _eventContainer;

    [Header("Audio"), SerializeField] private OutroSeagullsTalkController _seagullsTalkController;

    [SerializeField] private AudioSource _envOceanAudioSource;

    [SerializeField] private AudioSource _envWindAudioSource;

    [Header("OST"), SerializeField] private AudioSource _introPartOst;

    [SerializeField] private REV_RescheduableAudioWrapper _loopPartOst;

    [SerializeField] private AudioSource _outroPartOst;

    [Header("PostEffects"), SerializeField] private PostProcessVolume _postEffectCold;

    [SerializeField] private PostProcessVolume _postEffectHot;

    [Header("Achievement"), SerializeField] private SimpleAchievement _gameCompleteAch;

    [Header("Eclipse"), SerializeField] private UIEclipse _eclipseController;

    [SerializeField] private EclipsePreset _eclipseFadeInPreset;

    [SerializeField] private EclipsePreset _eclipseFadeOutPreset;

    public override void Init(OutroCameraSwitcher cameraSwitcher)
    {
        base.Init(cameraSwitcher);

        _camera.slave.enabled = false;

        _dialoguePlayer.Init();

        BindConversationEvents();
    }

    public override void Run()
    {
        base.Run();

        StartCoroutine(StageCoroutine());
    }

    #region Conversation

    /// <summary>
    /// Ties each named dialogue event to one handler below; the handlers only forward to the
    /// characters, camera and environment methods.
    /// </summary>
    private void BindConversationEvents()
    {
        _eventContainer.Bind(_dialoguePlayer, OutroEventName.ChuNoticedCrowman, OnChuNoticedCrowman);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.ChuBeganWalkToCrowman, OnChuBeganWalkToCrowman);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.CrowmanWokeUp, OnCrowmanWokeUp);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.CrowmanRaisedHead, OnCrowmanRaisedHead);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.CrowmanLoweredHead, OnCrowmanLoweredHead);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.ChuHeardEnvironmentOceanSounds,
            OnChuHeardOceanSounds);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.ChuTurnedAroundToOcean, OnChuTurnedAroundToOcean);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.ChuTriedToGetUpCrowman,
            OnChuTriedToGetUpCrowman);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.CrowmanStoodUp, OnCrowmanStoodUp);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.ChuBeganWalkToTheBeach,
            OnChuBeganWalkToTheBeach);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.CrowmanBubbleDistortionIncreased,
            OnCrowmanBubbleDistortionIncreased);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.ChuTurnedAroundToCrowman, OnChuTurnedAroundToCrowman);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.EnvironmentChangedToWarm, OnEnvironmentChangedToWarm);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.EnvironmentChangedToCold, OnEnvironmentChangedToCold);

        _eventContainer.Bind(_dialoguePlayer, OutroEventName.ChuLookedAtCamera, OnChuLookedAtCamera);
    }

    #region Chu

    private void OnChuNoticedCrowman()
    {
        _chu.LookAtCrowman();
        _cameraController.TweenToCrowman();
    }

    private void OnChuBeganWalkToCrowman()
    {
        _chu.WalkToCrowman();
        _cameraController.TweenToLeftDialoguePoint();
    }

    private void OnChuHeardOceanSounds()
    {
        ChangeEnvironmentSounds();
    }

    /// <summary>
    /// Turning Chu toward the ocean also starts the visual scenery swap; the ocean sounds are
    /// swapped separately by the ChuHeardEnvironmentOceanSounds event.
    /// </summary>
    private void OnChuTurnedAroundToOcean()
    {
        _chu.TurnAroundToOcean();

        ChangeEnvironment();
    }

    /// <summary>
    /// Uses the same turn as OnChuTurnedAroundToCrowman; the two events differ only in name.
    /// </summary>
    private void OnChuTriedToGetUpCrowman()
    {
        _chu.TurnAroundToCrowman();
    }

    private void OnChuBeganWalkToTheBeach()
    {
        _chu.WalkToBeach();
        _crowman.WalkToBeach();
        _cameraController.TweenToRightDialoguePoint();
    }

    private void OnChuTurnedAroundToCrowman()
    {
        _chu.TurnAroundToCrowman();
    }

    private void OnChuLookedAtCamera()
    {
        _chu.LookAtCamera();
    }

    #endregion

    #region Crowman

    private void OnCrowmanWokeUp()
    {
        _crowman.WokeUp();
    }

    private void OnCrowmanRaisedHead()
    {
        _crowman.RaiseHead();
    }

    private void OnCrowmanLoweredHead()
    {
        _crowman.LowerHead();
    }

    private void OnCrowmanStoodUp()
    {
        _crowman.StandUp();
    }

    private void OnCrowmanBubbleDistortionIncreased()
    {
        _crowman.IncreaseSpeechBubbleDistortion();
    }

    #endregion

    #region Environment

    /// <summary>
    /// Ocean, vegetation, seagulls, blue sky and blue ground are enabled at once. The white sky and
    /// white ground fade to zero alpha over _environmentChangeDuration seconds and disable
    /// themselves when each fade completes.
    /// </summary>
    private void ChangeEnvironment()
    {
        _ocean.SetActive(true);

        _vegetation.SetActive(true);

        _blueSky.enabled = true;
        _whiteSky.enabled = true;

        _whiteSky.DOFade(0f, _environmentChangeDuration).OnComplete(() => _whiteSky.enabled = false);

        foreach (var item in _seagulls)
        {
            item.enabled = true;
        }

        foreach (var groundPiece in _blueGround)
        {
            groundPiece.enabled = true;
        }

        foreach (var groundPiece in _whiteGround)
        {
            // Each lambda captures its own groundPiece, since a foreach variable is fresh per
            // iteration in C# 5 and later, so every white piece disables itself when its own fade
            // ends.
            groundPiece.DOFade(0f, _environmentChangeDuration).OnComplete(() => groundPiece.enabled = false);
        }
    }

    /// <summary>
    /// Cross-fades the ambience over _envSoundsChangeDuration: wind fades out while ocean rises to
    /// its source volume, and the seagull loop starts with the same fade-in length.
    /// </summary>
    private void ChangeEnvironmentSounds()
    {
        AudioSourceUtility.FadeOut(_envWindAudioSource, _envSoundsChangeDuration, 0f);
        AudioSourceUtility.FadeInToSourceVolume(_envOceanAudioSource, _envSoundsChangeDuration, 0f);

        _seagullsTalkController.Talk(_envSoundsChangeDuration);
    }

    #region Weather

    private void OnEnvironmentChangedToWarm()
    {
        ActivateHotProfile();
    }

    /// <summary>
    /// Adds snow and blends the cold volume's weight to 1; the hot volume keeps whatever weight it
    /// already had.
    /// </summary>
    private void OnEnvironmentChangedToCold()
    {
        BeginSnowWeather();
        BlendProfileHotToCold();
        // Same call as the CrowmanBubbleDistortionIncreased event, so turning cold also raises the
        // distortion.
        _crowman.IncreaseSpeechBubbleDistortion();
    }

    private void BeginSnowWeather()
    {
        _weatherController.Begin(WeatherType.Snow);
    }

    private void ActivateHotProfile()
    {
        TweenVolumeWeight(_postEffectHot, 1f, _normalToHotBlendDuration);
    }

    private void BlendProfileHotToCold()
    {
        TweenVolumeWeight(_postEffectCold, 1f, _hotToColdBlendDuration);
    }

    #endregion

    #endregion

    #endregion


    #region Stage

    /// <summary>
    /// Each yield waits on an object's wait value before the next step, so the eclipse, Chu
    /// standing up and the dialogue run strictly one after another. The OST is started first so it
    /// is already playing during the eclipse fade.
    /// </summary>
    private IEnumerator StageCoroutine()
    {
        PlayOst();

        EclipseHelper.Fade(_eclipseController, _eclipseFadeOutPreset);

        yield return _eclipseController.wait;

        _chu.StandUp();
        yield return _chu.wait;

        _dialoguePlayer.Play(_outroDialogue);

        yield return _dialoguePlayer.wait;

        // Only the ocean ambience is faded here; the wind source was already faded out if the
        // ocean-sounds event fired.
        AudioSourceUtility.FadeOut(_envOceanAudioSource, _envSoundsFadeDuration, 0f);
        _seagullsTalkController.StopTalk(_envSoundsFadeDuration);

        _gameCompleteAch.Trigger();

        PlayOutroPartOst();

        EclipseHelper.Fade(_eclipseController, _eclipseFadeInPreset);

        yield return _eclipseController.wait;

        Finish();
    }

    #endregion

    #region Utils

    /// <summary>
    /// Tweens the volume's weight from its current value to targetWeight over duration seconds
    /// using DOTween's getter/setter form, e.g. 0 to 1 over 5 seconds.
    /// </summary>
    private static void TweenVolumeWeight(PostProcessVolume volume, float targetWeight, float duration)
    {
        DOTween.To(() => volume.weight, x => volume.weight = x, targetWeight, duration);
    }

    #endregion

    #region OST

    private void PlayOst()
    {
        PlayIntroPartOst();
        ScheduleLoopPartOst();
    }

    private void PlayIntroPartOst()
    {
        AudioSourceUtility.FadeInToSourceVolume(_introPartOst, _introFadeInDuration);
    }

    private void ScheduleLoopPartOst()
    {
        // AudioSettings.dspTime is the audio system's clock, so scheduling against it starts the
        // loop sample-accurately: with dspTime at 12.0 the loop is set for 81.666.
        double time = kIntroPartOstEndTime + AudioSettings.dspTime;
        _loopPartOst.PlayScheduled(time);
    }

    private void PlayOutroPartOst()
    {
        // The outro part starts at once while the intro and loop parts fade out over
        // _loopFadeOutDuration, so they overlap briefly.
        _outroPartOst.Play();
        AudioSourceUtility.FadeOut(_introPartOst, _loopFadeOutDuration);
        AudioSourceUtility.FadeOut(_loopPartOst.source, _loopFadeOutDuration);
    }

    #endregion
}
