/*
 * Drives the race camera's follower targets and zoom around a vehicle. Each Set method adds one
 * follower target once and tweens its influence up from zero. Each Unset method kills any running
 * fade-in, fades the influence back to zero and removes the target when that fade completes. A
 * speed-zoom target is added in the constructor with zero influence. RunSpeedZooming starts a
 * coroutine on the camera that raises that influence and the zoom while the vehicle is
 * speed-boosted, then eases both back once the boost ends.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using SC.Math;
using WunderCameraExtra;
using UnityEngine;

public class VehicleCameraController
{
    private static readonly Vector2 kVector2Zero = Vector2.zero;
    /// <summary>
    /// The offset-height and constant-height influences have a zero x component, so those targets
    /// only weigh the vertical axis.
    /// </summary>
    private static readonly Vector2 kOffsetHeightInfluence = new Vector2(0f, 4f);
    private static readonly Vector2 kPinnedInfluence = new Vector2(8f, 8f);
    private static readonly Vector2 kConstantHeightInfluence = new Vector2(0f, 4f);

    private BaseVehicleController _vehicle;

    private Transform _vehicleTransform;
    private Transform _cameraTransform;

    private WunderCamera _camera;
    private WunderCameraFollower _cameraFollower;
    private BaseFollowerTarget _vehicleTarget;
    private BaseFollowerTarget _constantHeightTarget;
    private BaseFollowerTarget _offsetHeightTarget;
    private BaseFollowerTarget _pinnedTarget;
    private BaseFollowerTarget _speedZoomingTarget;
    /// <summary>
    /// Read by the offset-height getter on every evaluation, so it is kept in a field rather than
    /// captured once.
    /// </summary>
    private float _offsetHeight;


    public VehicleCameraController(BaseVehicleController vehicle, WunderCamera camera)
    {
        _vehicle = vehicle;

        _vehicleTransform = vehicle.transform;

        _cameraTransform = camera.transform;

        _camera = camera;
        _cameraFollower = _camera.follower;

        // Starts with zero influence; only SpeedZoomingCoroutine changes it, so this target has no
        // effect until a boost runs.
        _speedZoomingTarget = _cameraFollower.AddTarget(_vehicleTransform, kVector2Zero, _vehicle.config.speedZoomOffset);
    }


    public void RunSpeedZooming(float endSpeed)
    {
        VehiclePreset preset = _vehicle.config;
        float endZoom = preset.speedZoom;
        float smoothness = preset.speedZoomSmoothness;
        float reliefSpeed = preset.speedZoomReliefSpeed;
        // The coroutine runs on the camera's MonoBehaviour, so it stops if the camera object is
        // disabled or destroyed.
        _camera.StartCoroutine(SpeedZoomingCoroutine(endZoom, endSpeed, smoothness, reliefSpeed));
    }

    public void SetConstantHeight(float duration)
    {
        // Each Set method returns early if its target already exists, so repeated calls do not
        // stack extra targets or tweens.
        if (_constantHeightTarget != null)
        {
            return;
        }

        Vector2 vehiclePostition = (Vector2)_cameraTransform.position;
        // Pins a target at the camera's current position at the moment of the call.
        _constantHeightTarget = _cameraFollower.AddTarget((Vector3) vehiclePostition, kVector2Zero);
        FadeInInfluence(_constantHeightTarget, kConstantHeightInfluence, duration);
    }

    public void SetOffsetHeight(float duration, float offsetHeight)
    {
        if (_offsetHeightTarget != null)
        {
            return;
        }

        _offsetHeight = offsetHeight;
        var getter = new ExternalPositionFollowerTarget.Getter
        (
            ()=>
            {
                float xPosition = 0f;
                // The position is recomputed from the vehicle's current targetHeight each time the
                // follower evaluates it. For example, targetHeight 10 and offset 3 place the
                // target at y 7, with x and z at zero.
                float yPosition = _vehicle.targetHeight - _offsetHeight;
                float zPosition = 0f;
                return new Vector3(xPosition, yPosition, zPosition);
            }
        );
        _offsetHeightTarget = _cameraFollower.AddTarget(getter, kVector2Zero);
        FadeInInfluence(_offsetHeightTarget, kOffsetHeightInfluence, duration);
    }

    public void SetVehicle(Vector2 influence, float duration)
    {
        if (_vehicleTarget != null)
        {
            return;
        }

        _vehicleTarget = _cameraFollower.AddTarget(_vehicleTransform, kVector2Zero);
        FadeInInfluence(_vehicleTarget, influence, duration);
    }

    public void SetPinned(float duration)
    {
        if (_pinnedTarget != null)
        {
            return;
        }

        // Captures the camera position once, so the camera is held there as the influence fades
        // in.
        Vector3 cameraPosition = _cameraTransform.position;
        _pinnedTarget = _cameraFollower.AddTarget(cameraPosition, kVector2Zero);
        FadeInInfluence(_pinnedTarget, kPinnedInfluence, duration);
    }


    public void UnsetConstantHeight(float duration)
    {
        Unset(ref _constantHeightTarget, duration);
    }

    public void UnsetOffsetHeight(float duration)
    {
        Unset(ref _offsetHeightTarget, duration);
    }

    public void UnsetVehicle(float duration)
    {
        Unset(ref _vehicleTarget, duration);
    }

    public void UnsetPinned(float duration)
    {
        Unset(ref _pinnedTarget, duration);
    }


    /// <summary>
    /// The field is nulled through the ref right away, so a matching Set call can add a fresh
    /// target while the old one is still fading out.
    /// </summary>
    private void Unset(ref BaseFollowerTarget target, float duration)
    {
        if (target == null)
        {
            return;
        }

        if (target.tween != null)
        {
            // Killing the fade-in fires its OnKill, which clears target.tween before the fade-out
            // starts from the current influence.
            target.tween.Kill();
        }

        FadeOutInfluenceAndRemove(ref target, duration);
    }

    private void FadeInInfluence(BaseFollowerTarget target, Vector2 influence, float duration)
    {
        TweenerCore<Vector2, Vector2, VectorOptions> tween 
            = DOTween
                .To(()=> target.influence, (x)=> target.influence = x, influence, duration)
                .OnKill(()=> target.tween = null);

        target.tween = tween;
    }

    private void FadeOutInfluenceAndRemove(ref BaseFollowerTarget target, float duration)
    {
        // The target is copied to locals because a lambda cannot capture a ref parameter; the
        // completion callback needs the target after the field is nulled.
        WunderCameraFollower captured_follower = _cameraFollower;
        BaseFollowerTarget captured_target = target;

        TweenerCore<Vector2, Vector2, VectorOptions> tween 
            = DOTween
            .To(()=> captured_target.influence, (x)=> captured_target.influence = x, kVector2Zero, duration)
            .OnComplete(()=> captured_follower.RemoveTarget(captured_target));

        target = null;
    }

    private IEnumerator SpeedZoomingCoroutine(float endZoom, float endSpeed, float smoothness, float reliefSpeed)
    {
        Vector2 maxInfluence = _vehicle.config.speedZoomOffsetInfluence;
        float prevZoom = 1f;
        float prevT = 0f;
        var zoomRange = new FloatRange(1f, endZoom);
        // Speed progress is measured from the vehicle's horizontal speed at the start of the boost
        // up to endSpeed.
        var speedRange = new FloatRange(_vehicle.velocity.x, endSpeed);

        while (_vehicle.condition.isSpeedBoosted)
        {
            float dt = Time.deltaTime;
            float speed = _vehicle.velocity.x;
            // Turns smoothness into a frame-rate independent blend factor. For example, with
            // smoothness 0.01 and dt 0.5 the factor is 1 - 0.1 = 0.9, so most of the gap to the
            // target is closed that frame.
            float adjustedSpeedSmoothness = 1 - Mathf.Pow(smoothness, dt);

            float speedT = Mathf.Lerp(prevT, speedRange.InverseLerp(speed), adjustedSpeedSmoothness);
            float zoom = zoomRange.LerpClamp(speedT);

            _speedZoomingTarget.influence = MathExt.LerpClamp(kVector2Zero, maxInfluence, speedT);
            // Zoom is applied as a ratio to the previous frame's factor, so this coroutine only
            // changes its own share of the camera zoom. For example, going from 1.2 to 1.5
            // multiplies the zoom by 1.25.
            _camera.zoom *= zoom / prevZoom;

            prevZoom = zoom;
            prevT = speedT;

            yield return null;
        }

        float lastZoom = prevZoom;
        // The ease-back time grows with the distance from zoom 1. For example, lastZoom 1.5 and
        // reliefSpeed 0.5 give 1 second.
        float smoothDuration = Mathf.Abs(lastZoom - 1f) / reliefSpeed;
        bool isSmoothNeeded = !Mathf.Approximately(smoothDuration, 0f);
        if (isSmoothNeeded)
        {
            Vector2 lastInfluence = _speedZoomingTarget.influence;

            float time = 0f;
            float dt = Time.deltaTime;
            // The loop runs for one extra frame past smoothDuration, so the last pass reaches
            // reliefT of at least 1 and ends exactly at zoom 1 and zero influence.
            while (time <= smoothDuration + dt)
            {
                float reliefT = time / smoothDuration;
                float zoom = MathExt.LerpClamp(lastZoom, 1f, reliefT);

                _speedZoomingTarget.influence = MathExt.LerpClamp(lastInfluence, kVector2Zero, reliefT);
                _camera.zoom *= zoom / prevZoom;

                prevZoom = zoom;

                dt = Time.deltaTime;
                time += dt;

                yield return null;
            }
        }
    }
}
