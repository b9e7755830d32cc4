/*
 * Bobs a transform up and down with an endlessly looping DOTween sequence, optionally after a
 * start delay. Swing replaces any running sequence. Whenever a sequence is killed, its kill
 * callback sets the local Y back to 0.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

public class RME_SwingableObject : MonoBehaviour {
    #region Constants
    private const float kSwingDuration = 0.3f;

    private static readonly Vector3 kSwingOffset = new Vector3(0, 0.01f, 0);
    #endregion

    #region Serialized members
    [SerializeField] protected Transform _transform = null;
    #endregion

    #region Non-public members
    protected Sequence _shakeSequence = null;
    #endregion

    #region Unity lifecycle
    private void Reset() {
        CaptureTransform();
    }

    private void OnDestroy() {
        _shakeSequence.KillSafe();
    }
    #endregion

    #region Public methods
    public void Swing(float delay = 0) {
        _shakeSequence.KillSafe();

        _shakeSequence = MakeSwingSequence(kSwingOffset, kSwingDuration).SetLoops(-1);

        if (delay > 0) {
            _shakeSequence.SetDelay(delay);
        }
    }
    #endregion

    #region Non-public methods
    private Sequence MakeSwingSequence(Vector3 offset, float shakeDuration) {
        Vector3 currLocalPos = _transform.localPosition;
        // One cycle moves to +offset in half the duration, across to -offset in the full duration,
        // then back in half, so each loop ends where it started. With 0.3 s, one cycle lasts 0.6
        // s.
        Vector3 from = currLocalPos + offset;
        Vector3 to = currLocalPos - offset;
        Vector3 final = currLocalPos;

        float midDuration = shakeDuration * 0.5f;

        return DOTween.Sequence()
        .Append(_transform.DOLocalMove(from, midDuration).SetEase(Ease.Linear))
        .Append(_transform.DOLocalMove(to, shakeDuration).SetEase(Ease.Linear))
        .Append(_transform.DOLocalMove(final, midDuration).SetEase(Ease.Linear))
        .SetEase(Ease.Linear)
        .OnKill(OnSwingSequenceKilled);
    }

    protected virtual void OnSwingSequenceKilled() {
        ResetToDefaultPosition();
    }

    private void ResetToDefaultPosition() {
        // Resets Y to 0 rather than to the position captured when the sequence was built.
        _transform.ReplaceLocalY(0);
    }
    #endregion

    private void CaptureTransform() {
        _transform = GetComponent<Transform>();
    }

    public void StopSwing() {
        _shakeSequence.KillSafe();
    }
}
