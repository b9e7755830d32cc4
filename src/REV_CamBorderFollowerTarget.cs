/*
 * While the camera is inside this modifier, its follower uses _smoothEnter as smoothing, and
 * leaving restores the value saved on entry. Both handlers skip everything, including the base
 * call, when the camera has no follower.
 */
using UnityEngine;
using WunderCameraExtra;

public class REV_CamBorderFollowerTarget : FollowerTargetPositionModifier {

    [SerializeField]
    Vector2 _smoothEnter = new Vector2(1.0f, 0);

    Vector2 _defaultSmooth;

    public override void OnEnter(WunderCamera camera)
    {
        WunderCameraFollower follower = camera.follower;

        if (null == follower) return;
        
        _defaultSmooth = follower.smooth;
        follower.smooth = _smoothEnter;

        base.OnEnter(camera);
    }

    public override void OnExit(WunderCamera camera)
    {
        WunderCameraFollower follower = camera.follower;

        if (null == follower) return;
        
        follower.smooth = _defaultSmooth;

        base.OnExit(camera);
    }
}
