/*
 * A yoke that turns by a fixed step on each call and keeps a control handle's transform in step
 * with it. Rotate tweens both the yoke and the control to the same Z angle, updates the control's
 * handle on each tween tick, and stretches the optional rope loop for the same duration. When the
 * yoke's tween completes, the water particles are reset so that only the one chosen for the
 * current angle plays. Success is judged by comparing the local Z angle with _successAngle.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class RME_Yoke : MonoBehaviour {
    protected enum Rotation { Clockwise, CounterClockwise }

    #region Serialized fields
    [Header("Rotation Settings")]
    [SerializeField] private Ease _rotateEase = Ease.OutBounce;
    [SerializeField] private float _rotateAngle = 45;
    [SerializeField] private float _rotateDuration = 0.5f;

    [Header("References")]
    [SerializeField] private RME_ControlYoke _control = null;

    [SerializeField, Optional] private RME_RopeLoop _loop = null;

    [SerializeField] private RME_YokeParticlesStates _waterPlayContainer = null;

    [SerializeField] private ParticleSystem[] _waterParticles = null;

    [SerializeField] protected Transform _transform = null;

    [SerializeField] protected float _successAngle = 0;
    #endregion

    #region Non-public fields
    private Tween _rotateTween = null;

    private Tween _rotateControlTween = null;
    #endregion

    #region Unity lifecycle
    protected void Awake() {
        UpdateWaterParticles();
        SetAngleOfControl();
    }
    #endregion

    #region Public methods
    public void RotateLeft() {
        Rotate(Rotation.CounterClockwise);
    }

    public void RotateRight() {
        Rotate(Rotation.Clockwise);
    }
    #endregion

    #region Non-public methods
    private void SetAngleOfControl() {
        _control.rotTransform.localEulerAngles = _transform.localEulerAngles;
    }

    protected virtual void Rotate(Rotation dir) {
        _rotateTween.KillSafe(true);
        _rotateControlTween.KillSafe(true);

        // Maps Clockwise (0) to -1 and CounterClockwise (1) to +1. For example, from 90 with a 45
        // step, clockwise targets 45 and counter-clockwise targets 135.
        int rotSign = 2 * (int)dir - 1;
        var eulerAngle = Vector3.forward * (_transform.localEulerAngles.z + _rotateAngle * rotSign);

        _rotateTween = _transform
            .DORotate(eulerAngle, _rotateDuration)
            .SetEase(_rotateEase)
            .OnComplete(OnRotationComplete);

        _rotateControlTween = _control.rotTransform
            .DORotate(eulerAngle, _rotateDuration)
            .OnUpdate(_control.UpdateHandle)
            .SetEase(Ease.Linear);

        StretchRopeLoop();
    }

    private void StretchRopeLoop() {
        if (_loop != null) {
            _loop.Stretch(_rotateDuration);
        }
    }

    private void UpdateWaterParticles() {
        float angle = _transform.localEulerAngles.z;
        RME_YokeParticlesStates.ParticlesState particlesState = _waterPlayContainer.GetParticlesState(angle);

        StopWaterParticles();

        // Only states 0 to 2 have a matching particle system. Any higher state leaves all of them
        // stopped.
        if ((int)particlesState <= 2) {
            _waterParticles[(int)particlesState].Play(true);
        }
    }

    protected virtual void OnRotationComplete() {
        UpdateWaterParticles();
    }

    private void StopWaterParticles() {
        for (int i = 0; i < _waterParticles.Length; i++) {
            var p = _waterParticles[i];

            if (p.isPlaying) {
                p.Stop(true);
            }
        }
    }

    public virtual bool IsInSuccessAngle() {
        // localEulerAngles reports z in the range 0 to 360, so success angles must be given in
        // that range to match.
        return Mathf.Approximately(_transform.localEulerAngles.z, _successAngle);
    }
    #endregion
}
