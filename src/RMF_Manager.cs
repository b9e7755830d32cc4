/*
 * Runs the scene's scripted flow. On start it plays an eclipse fade, has Chu stand up and then
 * plays the intro dialogue, while the rain audio fades in. The public camera tweens each mark
 * _moveTweenAwait ready when they finish, and the eclipse steps chain the next step in their
 * completion callbacks. The grave part fades the eclipse in, raises onGravePartStarted, shows the
 * grave and moves the camera, then fades out and plays the grave dialogue. FinalEclipse ends the
 * scene and loads the next one.
 */
using System;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class RMF_Manager : BaseSceneManager<RMF_Manager>
{
    [SerializeField] private SimpleAchievement _biomeCompleteAchievement;
    [SerializeField] private RMF_Preset _preset;
    [SerializeField] private WunderCamera _camera;
    [SerializeField] private SpriteRenderer _graveRenderer;
    [SerializeField] private AudioSource _envRainAudio;
    [SerializeField] private AudioSource _thunderAudio;
    [SerializeField] RMF_Chu _chu;
    [Header("Eclipse")]
    [SerializeField] private UIEclipse _eclipse;
    [SerializeField] private EclipsePreset _startEclipsePreset;
    [SerializeField] private EclipsePreset _endEclipsePreset;
    [SerializeField] private EclipsePreset _graveFadeInEclipsePreset;
    [SerializeField] private EclipsePreset _graveFadeOutEclipsePreset;
    [Header("Dialogue")]
    [SerializeField] private BaseDialogue _introDialogue;
    [SerializeField] private BaseDialogue _graveDialogue;
    [SerializeField] private BaseDialoguePlayer _dialoguePlayer;
    [SerializeField] private PhraseAwaitTrigger _moveTweenAwait;
    [Header("CameraPoints")]
    [SerializeField] private Transform _caveCamPoint;
    [SerializeField] private Transform _graveCamPoint;
    [SerializeField] private Transform _carCamPoint;
    [SerializeField] private Transform _leftSlideCamPoint;
    [SerializeField] private Transform _rightSlideCamPoint;

    private Transform _cameraTransform;

    public event Action onGravePartStarted;

    #region MONOBEHAVIOUR
    /// <summary>
    /// Order matters: the camera transform is cached before any tween uses it, and Chu stands up
    /// only once the opening eclipse fade completes.
    /// </summary>
    protected override void StartInternal()
    {
        base.StartInternal();

        _dialoguePlayer.Init();
        _zoneManager.Init();
        CaptureCameraTransform();
        InitialZoom();

        EclipseHelper.Fade(_eclipse, _startEclipsePreset, ChuAppear);

        InitialRainSourceFadeIn();
    }
    #endregion

    #region CAMERA
    private void CaptureCameraTransform()
    {
        _cameraTransform = _camera.transform;
    }

    private void InitialZoom()
    {
        _camera.zoom = _preset.initialZoom;
    }
    #endregion

    #region DIALOGUE
    private void PlayIntroDialogue()
    {
        _dialoguePlayer.Play(_introDialogue);
    }

    private void PlayGraveDialogue()
    {
        _dialoguePlayer.Play(_graveDialogue);
    }
    #endregion

    #region TWEENERS
    private void ChuAppear()
    {
        // StandUp calls PlayIntroDialogue when the stand-up animation ends.
        _chu.StandUp(PlayIntroDialogue);
    }

    public void TweenCameraToCave()
    {
        var xPoint = _caveCamPoint.position.x;
        // Each camera tween moves only x over its preset duration and marks the shared
        // _moveTweenAwait ready when done.
        _cameraTransform.DOMoveX(xPoint, _preset.camTweenToCaveDuration)
                        .OnComplete(_moveTweenAwait.MarkAsReady);
    }

    public void TweenCameraToLeftSlidePoint()
    {
        var xPoint = _leftSlideCamPoint.position.x;
        _cameraTransform.DOMoveX(xPoint, _preset.camSlideLeftTweenDuration)
                        .OnComplete(_moveTweenAwait.MarkAsReady);
    }

    public void TweenCameraToCar()
    {
        var xPoint = _carCamPoint.position.x;
        _cameraTransform.DOMoveX(xPoint, _preset.camTweenToCarDuration)
                        .OnComplete(_moveTweenAwait.MarkAsReady);
    }

    public void TweenCameraToRightSlidePoint()
    {
        var xPoint = _rightSlideCamPoint.position.x;
        _cameraTransform.DOMoveX(xPoint, _preset.camSlideRightTweenDuration)
                        .OnComplete(_moveTweenAwait.MarkAsReady);

        // The zoom runs with the same duration as the slide, so both finish together.
        _camera.DoZoom(_preset.finalZoom, _preset.camSlideRightTweenDuration);
    }

    public void GravePartEclipseFadeIn()
    {
        EclipseHelper.Fade(_eclipse, _graveFadeInEclipsePreset, BeginGravePart);
    }

    private void BeginGravePart()
    {
        // This runs after the fade-in completes and before the fade-out starts, so the listeners'
        // changes and the camera jump happen between the two fades.
        onGravePartStarted.InvokeSafe();
        EnableGrave();
        MoveCameraToGravePoint();

        EclipseHelper.Fade(_eclipse, _graveFadeOutEclipsePreset, PlayGraveDialogue);
        // The delay makes the thunder clip end when the fade-out's total duration ends: a total of
        // 5 s with a 2 s clip starts it at 3 s.
        var delay = _graveFadeOutEclipsePreset.totalDuration - _thunderAudio.clip.length;
        CoroutineUtility.Invoke(this, PlayThunderAudio, delay);
    }

    private void MoveCameraToGravePoint()
    {
        _cameraTransform.ReplaceX(_graveCamPoint.position.x);
    }

    private void EnableGrave()
    {
        _graveRenderer.enabled = true;
    }
    #endregion

    public void AddCameraFollowerTarget(Transform target)
    {
        _camera.follower.AddTarget(target);
    }

    public void RemoveCameraFollowerTargets()
    {
        _camera.follower.RemoveAllTargets();
    }

    public void FinalEclipse()
    {
        _biomeCompleteAchievement.Trigger();
        EclipseHelper.Fade(_eclipse, _endEclipsePreset, LoadNextScene);
        // Master volume fades to 0 over the end preset's duration while the eclipse runs;
        // LoadNextScene follows the eclipse's completion.
        GameplayMixerManager.I.server.FadeMasterVolume(0f, _endEclipsePreset.duration);
    }

    private void LoadNextScene()
    {
        SceneLoadManager.I.LoadScene(SceneName.KCL);
    }

    private void InitialRainSourceFadeIn()
    {
        // The rain fade uses the start eclipse's duration, so it matches the opening fade.
        _envRainAudio.FadeIn(_startEclipsePreset.duration, _envRainAudio.volume, 0f);
    }

    private void PlayThunderAudio()
    {
        _thunderAudio.Play();
    }
}
