/*
 * Lengthens and shortens a rope built from a chain of joint-linked segments by changing which
 * segment is attached to the yoke body. MoveUp and MoveDown are meant to be called every frame
 * while input is held. They add up frame time and, once more than kUpdateSegmentTime has built up,
 * queue one segment step. FixedUpdate runs the queued step once and clears it, so joints are
 * rewired only in the physics step. Update redraws every segment's sprite each frame.
 */
using UnityEngine;

public class RME_Rope : MonoBehaviour {
    #region Constants
    private const int kUpSafeSegmentCount = 6;

    private const float kUpdateSegmentTime = 0.25f; // Sec
    #endregion

    #region Non-public members
    [SerializeField] private Rigidbody2D _yokeRb = null;

    [SerializeField] private RME_Bucket _bucket = null;

    /// <summary>
    /// Index of the segment currently jointed to the yoke body. Each step up disables one more
    /// segment, and each step down re-enables one. The value stays between 0 and _segments.Length -
    /// kUpSafeSegmentCount.
    /// </summary>
    [SerializeField] private int _mainSegmentIndex = 30;

    [SerializeField] private RME_RopeElement[] _segments = null;

    private float _moveUpTimer = 0;
    private float _moveDownTimer = 0;

    // move up/down is not an instant action
    // we want to give enough time to stretch/shrink a rope
    // so we want an update state to be as much as kUpdateSegmentTime seconds long
    // this delegate lets us enable movement only in specific conditions
    // call it in an Update or FixedUpdate method
    private System.Action _delayedAction;
    #endregion

    #region Unity lifecycle
    private void FixedUpdate() {
        InvokeDelayedAction();
    }

    private void Update() {
        for (int i = 0, count = _segments.Length; i < count; i++) {
            _segments[i].UpdateSprite();
        }
    }
    #endregion

    #region Public methods
    public void MoveUp() {
        if (!IsMoveUpAllowed()) { return; }

        _moveUpTimer += Time.deltaTime;

        // Example: at 60 frames per second deltaTime is about 0.0167, so the timer passes 0.25 on
        // the 16th call and one step is queued. The timer then restarts from zero.
        if (_moveUpTimer > kUpdateSegmentTime) {
            _moveUpTimer = 0;

            _delayedAction = UpdateSegmentUp;
        }
    }

    public void MoveDown() {
        if (!IsMoveDownAllowed()) { return; }

        _moveDownTimer += Time.deltaTime;

        if (_moveDownTimer > kUpdateSegmentTime) {
            _moveDownTimer = 0;

            _delayedAction = UpdateSegmentDown;
        }
    }

    public void MoveToPosition(Vector2 position) {
        _yokeRb.MovePosition(position);
    }

    public bool IsMoveUpAllowed() {
        if (_mainSegmentIndex == _segments.Length - kUpSafeSegmentCount) {
            return false;
        }

        if (_bucket.isStuckLeft || _bucket.isStuckRight) {
            return false;
        }

        return true;
    }

    public bool IsMoveDownAllowed() {
        return _mainSegmentIndex > 0;
    }
    #endregion

    #region Non-public methods
    private void InvokeDelayedAction() {
        if (_delayedAction != null) {
            _delayedAction.Invoke();
            _delayedAction = null;
        }
    }

    private void UpdateSegmentUp() {
        _segments[_mainSegmentIndex].Enable(false);
        // The old main segment stops simulating and drawing, and the segment after it is now
        // jointed straight to the yoke.
        _segments[++_mainSegmentIndex].ConnectToRigidBody(_yokeRb);
    }

    private void UpdateSegmentDown() {
        RME_RopeElement lastSegment = _segments[_mainSegmentIndex];

        RME_RopeElement nextElement = _segments[--_mainSegmentIndex];
        nextElement.ConnectToRigidBody(_yokeRb);
        nextElement.Enable(true);

        // The segment that was on the yoke is re-hung from the newly enabled one, which closes the
        // chain again.
        lastSegment.ConnectToRigidBody(nextElement.rigidBody);
    }
    #endregion
}
