/*
 * Drives the scene camera through the intro and the meteorite shot with tweens. Awake stores the
 * scene's zoom and focus as defaults before overriding them with a close zoom on the left point,
 * so those two calls must run in that order. Showing the meteorite pans to the right point, holds,
 * pans back and then marks the phrase await ready. Returning to the defaults starts the challenge
 * through RME_Manager and restarts the floater that Start stopped.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;
using WunderCameraExtra;

public partial class RME_CameraController : MonoBehaviour
{
    private const float kInitZoom = 2.5f;
    private const float kChangeFocusPointDuration = 7f;
    private const float kShowMeteoriteDuration = 3f;
    private const float kTweenToDefaultDuration = 3f;

    [SerializeField] private WunderCamera _wunderCamera;
    [SerializeField] private WunderCameraFloater _wunderCameraFloater;
    [SerializeField] private PhraseAwaitTrigger _meteoriteShowAwait;
    [SerializeField] private Transform _leftFocusPoint;
    [SerializeField] private Transform _rightFocusPoint;

    private float _defaultZoom;
    private Vector2 _defaultFocusPoint;

    private void Awake()
    {
        CaptureDefaultValues();
        SetInitValues();
    }

    private void Start()
    {
        _wunderCameraFloater.Stop(1f);
    }

    private void SetInitValues()
    {
        _wunderCamera.zoom = kInitZoom;
        _wunderCamera.SetWorldFocus(_leftFocusPoint);
    }

    private void CaptureDefaultValues()
    {
        _defaultZoom = _wunderCamera.zoom;
        _defaultFocusPoint = _wunderCamera.worldFocusPoint;
    }

    public void TweenToRightFocusPoint()
    {
        TweenWorldFocusPoint(_rightFocusPoint, TweenToLeftFocusPoint);
    }

    /// <summary>
    /// The return pan starts kShowMeteoriteDuration seconds after the right pan completes, which
    /// holds the meteorite in view.
    /// </summary>
    private void TweenToLeftFocusPoint()
    {
        TweenWorldFocusPoint(_leftFocusPoint, OnTweenToLeftFocusPointComplete)
            .SetDelay(kShowMeteoriteDuration);
    }

    private void OnTweenToLeftFocusPointComplete() => _meteoriteShowAwait.MarkAsReady();

    public void TweenToDefaultState()
    {
        _wunderCamera
            .DoZoom(
                _defaultZoom,
                kTweenToDefaultDuration)
            .SetEase(Ease.Linear);

        // Zoom and focus tweens run in parallel with the same duration. Only the focus tween has
        // the completion callback, and both finish together, so the challenge starts when both are
        // done.
        _wunderCamera
            .DoMoveWorldFocus(
                _defaultFocusPoint,
                kTweenToDefaultDuration)
            .SetEase(Ease.Linear)
            .OnComplete(OnTweenToDefaultStateComplete);
    }

    private void OnTweenToDefaultStateComplete()
    {
        UnitySemiSingleton<RME_Manager>.I.RaiseChallengeStartedEvent();
        _wunderCameraFloater.Run(1f);
    }
}
