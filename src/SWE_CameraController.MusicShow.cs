using DG.Tweening;
using UnityEngine;

/// <summary>
/// The move of SWE_CameraController to the music show.
/// </summary>
public partial class SWE_CameraController
{
    /// <summary>
    /// Zooms from the initial close view to the default zoom while moving the camera to the show's
    /// position (depth kept), both over _musicShowTweenDuration; onComplete runs when they end.
    /// </summary>
    public void UpdateToMusicShowView(TweenCallback onComplete)
    {
        WunderCameraHelper
            .DoZoom(_camera, _defaultZoom, _musicShowTweenDuration)
            .SetEase(Ease.InOutSine);

        Transform cameraTransform = _camera.transform;
        Vector3 endPosition = new Vector3(_musicShowTweenPosition.x, _musicShowTweenPosition.y, cameraTransform.position.z);

        cameraTransform
            .DOMove(endPosition, _musicShowTweenDuration)
            .SetEase(Ease.InOutSine)
            .OnComplete(onComplete);
    }
}
