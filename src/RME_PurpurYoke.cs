/*
 * Turns player input into movement of the yoke. Sideways moves stay between two border transforms,
 * carry the rope along and spin the construction wheels. Wheel rotation is allowed only when the
 * rope permits it and is copied onto the control yoke. LateUpdate runs after the frame's moves and
 * chooses between the looping drag clip and a one-time stop clip.
 */
using System;
using UnityEngine;

public class RME_PurpurYoke : MonoBehaviour
{
    /// <summary>
    /// Smallest inward distance allowed from a border; a yoke closer than this is refused further
    /// moves toward that border.
    /// </summary>
    private const float kBorderDistance = 0.01f;

    private enum Direction { Left, Right };

    [Header("Speed")]
    [SerializeField] private float _moveSpeed = 0.1f;
    [SerializeField] private float _rotationSpeed = 40;

    [Header("References")]
    [SerializeField] private RME_ConstructionWheels _constructionWheels;
    [SerializeField] private RME_Bucket _bucket;
    [SerializeField] private RME_Rope _rope;
    [SerializeField] private RME_ControlYoke _controlYoke;
    [SerializeField] private Transform _wheel;
    [SerializeField] private Transform _yokeTransform;

    [Header("Audios")]
    [SerializeField] private AudioSource _source;
    [SerializeField] private AudioClip _dragSound;
    [SerializeField] private AudioClip _dragStopSound;

    [Header("Borders")]
    [SerializeField] private Transform _leftBorder;
    [SerializeField] private Transform _rightBorder;

    private bool _stopped;

    private void Awake()
    {
        UpdateControlRotation();
    }

    private void LateUpdate()
    {
        HandleMoveStateChange();
    }

    public void MoveLeft()
    {
        if (IsMoveRestricted(Direction.Left))
        {
            return;
        }

        _constructionWheels.Left();
        Move(Vector3.left);
    }

    public void MoveRight()
    {
        if (IsMoveRestricted(Direction.Right))
        {
            return;
        }

        _constructionWheels.Right();
        Move(Vector3.right);
    }

    public void RotateClockwise()
    {
        if (_rope.IsMoveDownAllowed() == false)
        {
            return;
        }

        // Clockwise rotation is gated by the rope's downward check and counterclockwise rotation
        // by its upward one; at the default 40 degrees per second, one frame at 60 fps turns about
        // 0.67 degrees.
        _wheel.Rotate(Vector3.back, _rotationSpeed * Time.deltaTime);
        UpdateControlRotation();
    }

    public void RotateCounterClockwise()
    {
        if (_rope.IsMoveUpAllowed() == false)
        {
            return;
        }

        _wheel.Rotate(Vector3.forward, _rotationSpeed * Time.deltaTime);
        UpdateControlRotation();
    }

    private void Move(Vector3 dir)
    {
        _yokeTransform.Translate(_moveSpeed * Time.deltaTime * dir);
        UpdateRopePosition();
        PlayDragSound();
    }

    private void UpdateControlRotation()
    {
        _controlYoke.UpdateRotation(_wheel.localRotation);
        _controlYoke.UpdateHandle();
    }

    private void UpdateRopePosition()
    {
        // Only x follows the yoke; the rope keeps its own current height.
        Vector3 newRopePosition = new Vector3(_yokeTransform.position.x, _rope.transform.position.y);
        _rope.MoveToPosition(newRopePosition);
    }

    private bool IsMoveRestricted(Direction dir)
    {
        // Example with borders at x = -5 and 5: moving left, the inward sign is +1 and a yoke at
        // -4.995 is 0.005 inside, which is below kBorderDistance, so the move is refused. Moving
        // right with the yoke at 4.995 gives (4.995 - 5) × -1 = 0.005, so that move is refused
        // too. A bucket stuck on that side also refuses the move.
        Transform currentBorder = dir == Direction.Left ? _leftBorder : _rightBorder;
        Transform otherBorder = dir == Direction.Left ? _rightBorder : _leftBorder;
        bool        isBucketStuck = dir == Direction.Left ? _bucket.isStuckLeft : _bucket.isStuckRight;

        // Signed distance from the border toward the inside; it turns negative once the yoke is past it.
        float inwardSign = Math.Sign(otherBorder.localPosition.x - currentBorder.localPosition.x);
        float insideDistance = (_yokeTransform.localPosition.x - currentBorder.localPosition.x) * inwardSign;

        return insideDistance < kBorderDistance | isBucketStuck;
    }

    private void HandleMoveStateChange()
    {
        if (_yokeTransform.hasChanged)
        {
            transform.hasChanged = false;
            _stopped = false;
            PlayDragSound();
        } else
        {
            // The stop clip plays once per stop; _stopped stays true until movement resumes.
            if (!_stopped)
            {
                _stopped = true;
                PlayDragStopSound();
            }
        }
    }

    public void PlayDragStopSound()
    {
        _source.clip = _dragStopSound;
        _source.Play();
    }

    private void PlayDragSound()
    {
        // Starting only when the source is idle keeps the drag clip from restarting every frame
        // and lets a stop clip finish first.
        if (!_source.isPlaying)
        {
            _source.clip = _dragSound;
            _source.Play();
        }
    }
}
