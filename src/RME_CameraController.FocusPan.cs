using UnityEngine;
using DG.Tweening;

/// <summary>
/// The focus pans of RME_CameraController.
/// </summary>
public partial class RME_CameraController
{
    /// <summary>
    /// Pans the camera's world focus to the point's position (read once) over
    /// kChangeFocusPointDuration, easing in and out, then calls onComplete.
    /// </summary>
    private Tween TweenWorldFocusPoint(Transform point, TweenCallback onComplete)
    {
        return _wunderCamera
            .DoMoveWorldFocus(point, kChangeFocusPointDuration)
            .SetEase(Ease.InOutSine)
            .OnComplete(onComplete);
    }
}
