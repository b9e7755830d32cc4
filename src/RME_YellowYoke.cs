/*
 * A yoke that also counts _reversedSuccessAngle as success and plays a clip for each turn
 * direction. After each rotation finishes and the base class has updated the particles, it asks
 * the yokes manager to recompute the water level at the end of the frame.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class RME_YellowYoke : RME_Yoke {
    #region Serialized fields
    [SerializeField] private float _reversedSuccessAngle = 0;

    [Header("Derived Class References")]
    [SerializeField] private RME_YokesManager _manager = null;

    [SerializeField] private AudioSource _audioSource = null;
    [SerializeField] private AudioClip[] _audioClips = null;
    #endregion

    #region Overriden methods
    protected override void OnRotationComplete() {
        base.OnRotationComplete();

        CoroutineUtility.InvokeFrameEnd(this, _manager.UpdateWaterLevel);
    }

    public override bool IsInSuccessAngle() {
        return base.IsInSuccessAngle() || InReversedSuccessAngle();
    }

    private bool InReversedSuccessAngle() {
        return Mathf.Approximately(_transform.localEulerAngles.z, _reversedSuccessAngle);
    }

    protected override void Rotate(Rotation dir) {
        base.Rotate(dir);

        PlayRotateSound(dir);
    }

    private void PlayRotateSound(Rotation dir) {
        // Indexed by the Rotation value, so the clockwise clip must be at 0 and the
        // counter-clockwise clip at 1.
        _audioSource.clip = _audioClips[(int)dir];
        _audioSource.Play();
    }
    #endregion
}
