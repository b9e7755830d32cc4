/*
 * A kickable stone that hops sideways when kicked and can be rebuilt from saved data. A generator
 * calls Init with a prefab index, a sorting order and a position; the data property packs those
 * with the current x so the stone can later be restored at the same x. Kick plays a sound and
 * starts parallel tweens: a horizontal move whose completion ends the kick, a vertical move and an
 * optional full spin. Further kicks are ignored until the horizontal move completes.
 */
using System;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class RML_Stone : MonoBehaviour, IKickable
    {
        /// <summary>
        /// Upper bound for the inspector range of _generationCount; the generator also uses it to
        /// size its list.
        /// </summary>
        public const int kMaxGenerationCount = 2;
        /// <summary>
        /// FastBeyond360 makes a full 360-degree target spin the body once instead of being read as
        /// no change.
        /// </summary>
        private const RotateMode kRotateMode = RotateMode.FastBeyond360;

        [Header("Generation")]
        [Tooltip("How many similar stones can be generated")]
        [SerializeField, MinMaxRange(0, kMaxGenerationCount)]
        private IntRange _generationCount = new IntRange(1, kMaxGenerationCount);
        [SerializeField] private Transform _bodyTransform;
        [SerializeField] private SpriteRenderer _bodyRenderer;
        [SerializeField] private BaseAudioClipPlayer _kickAudioPlayer;
        [Header("Horizontal and Vertical move")]
        [SerializeField] private float _moveDuration = 0.2f;
        [Header("Horizontal move")]
        [SerializeField] private FloatRange _horizMoveLength = new FloatRange(0.08f, 0.12f);
        [SerializeField] private AnimationCurve _horizMoveCurve = AnimationCurve.Linear(0, 0, 1, 1);
        [Header("Vertical move")]
        [SerializeField] private FloatRange _vertMoveMaxHeight = new FloatRange(0.08f, 0.12f);
        [SerializeField] private AnimationCurve _vertMoveCurve = AnimationCurve.Linear(0, 0, 1, 1);
        [Header("Rotation")]
        [SerializeField] private bool _rotate = true;
        [SerializeField] private float _rotationDuration = 0.2f;
        [SerializeField] private AnimationCurve _rotationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        private static readonly Vector3 kLeftRotation = new Vector3(0, 0, 360);
        private static readonly Vector3 kRightRotation = new Vector3(0, 0, -360);
        private int _id;
        private int _order;
        private bool _isMoving;
        private Transform _rootTransform;
        private Tween _horizMoveTween;
        private Tween _vertMoveTween;
        private Tween _rotateTween;

        public int order => _order;
        /// <summary>
        /// Returns a fresh random count on every read, so read it once per generation pass.
        /// </summary>
        public int generationCount => _generationCount.Random(true);
        /// <summary>
        /// Leaves out y, because restoring takes its y from the generator.
        /// </summary>
        public RML_StoneData data => new RML_StoneData(_id, _order, _rootTransform.localPosition.x);

        public void Init(int id, int order, Vector3 position)
        {
            _id = id;
            _order = order;
            // The sorting order is also the saved order, so restored stones layer as before.
            _bodyRenderer.sortingOrder = order;
            _rootTransform = transform;
            _rootTransform.localPosition = position;
        }

        public void Init(RML_StoneData data, float yPosition)
        {
            var position = new Vector3(data.xPosition, yPosition);
            Init(data.id, data.order, position);
        }

        public void Kick(IKicker kicker)
        {
            if (_isMoving)
            {
                return;
            }

            _isMoving = true;
            // Clears tweens left from an earlier kick, such as a rotation that outlasts the move.
            KillTweens();
            _kickAudioPlayer.Play();

            var lastKick = kicker.lastKick;
            var direction = lastKick.direction;
            var length = _horizMoveLength.Random();
            var xPosition = GetXPosition(direction, length);
            var horizDuration = _moveDuration;
            var horizEase = _horizMoveCurve;
            // Only this tween's completion clears _isMoving, so the rotation, with its own
            // duration, may still be running when the next kick is accepted and kills it.
            _horizMoveTween = _rootTransform.DOLocalMoveX(xPosition, horizDuration)
                .SetEase(horizEase)
                .OnComplete(() => _isMoving = false);
            var height = _vertMoveMaxHeight.Random();
            // The target y is the current y plus a random height; the tween follows _vertMoveCurve
            // over the same duration as the horizontal move.
            var yPosition = _rootTransform.localPosition.y + height;
            var vertDuration = _moveDuration;
            var vertEase = _vertMoveCurve;
            _vertMoveTween = _rootTransform.DOLocalMoveY(yPosition, vertDuration)
                .SetEase(vertEase);

            if (_rotate)
            {
                var rotation = GetRotation(direction);
                _rotateTween = _bodyTransform.DOLocalRotate(rotation, _rotationDuration, kRotateMode)
                    .SetEase(_rotationCurve);
            }
        }

        private void KillTweens()
        {
            _horizMoveTween.KillSafe();
            _vertMoveTween.KillSafe();
            _rotateTween.KillSafe();
        }

        private float GetXPosition(KickDirection direction, float length)
        {
            switch (direction)
            {
                case KickDirection.Left:
                    // Example: x 0.5 and length 0.1 give 0.4 for Left and 0.6 for any other
                    // direction.
                    return _rootTransform.localPosition.x - length;
                case KickDirection.Right:
                    return _rootTransform.localPosition.x + length;
                default:
                    return _rootTransform.localPosition.x + length;
            }
        }

        private Vector3 GetRotation(KickDirection direction)
        {
            switch (direction)
            {
                // Left spins counterclockwise (+360 on z); any other direction spins clockwise
                // (-360).
                case KickDirection.Left:
                    return kLeftRotation;
                case KickDirection.Right:
                    return kRightRotation;
                default:
                    return kRightRotation;
            }
        }
    }

    /// <summary>
    /// Snapshot of a stone for the session save: prefab index, sorting order and local x.
    /// </summary>
    public struct RML_StoneData
    {
        public readonly int id;
        public readonly int order;
        public readonly float xPosition;

        public RML_StoneData(int id, int order, float xPosition)
        {
            this.id = id;
            this.order = order;
            this.xPosition = xPosition;
        }
    }
}
