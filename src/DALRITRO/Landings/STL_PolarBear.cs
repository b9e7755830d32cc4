/*
 * Positions a polar bear at a sit point or a jump point and switches which of its two kickables is
 * unlocked. On RunAway it tweens the bear past the camera's right anchor and back to a left point,
 * then deactivates it. Sit chooses the hat idle animation when the hat quest is complete. On the
 * return run both colliders are re-enabled. When the dialogue collider enters this object's
 * trigger, the wrong-direction dialogue plays and both colliders are turned off.
 */
#region

using DG.Tweening;
using SC.Dialogue;
using DALRITRO.Utilities;
using SC.Wunder.Core;
using UnityEngine;

#endregion

namespace DALRITRO.Landings
{
	public class STL_PolarBear : MonoBehaviour
	{
		#region STATIC

		private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
		private static readonly int kIdleWithHatStateHash = Animator.StringToHash("IdleWithHat");
		private static readonly int kRunStateHash = Animator.StringToHash("Run");
		private static readonly int kRunSpeedFloatHash = Animator.StringToHash("RunSpeed");

		#endregion

		#region CONFIG

		/// <summary>
		/// Added to the right anchor's x so the run ends that far beyond the anchor.
		/// </summary>
		[SerializeField] private float _bodyWidth = 0.2f;
		[SerializeField] private float _runSpeedAnimationMultiplier = 1.5f;
		/// <summary>
		/// Local units per second, used as a divisor by GetRunDuration. For example, a run from 0
		/// to 1.5 at 0.3 lasts 5 seconds.
		/// </summary>
		[SerializeField] private float _runSpeed = 0.3f;
		[SerializeField] private Ease _runEasy = Ease.InSine;

		#endregion
		
		#region SERIALIZED

		[SerializeField] private Transform _sitPoint;
		[SerializeField] private Transform _jumpPoint;
		[SerializeField] private Transform _runLeftPoint;
		[SerializeField] private Animator _animator;
		[SerializeField] private Transform _movableRoot;
		[SerializeField] private Collider2D _selfcollider;
		[SerializeField] private Collider2D _dialogueCollider;
		[SerializeField] private BaseDialogue _wrongDirectionDialogue;
		[SerializeField] private BaseDialoguePlayer _dialoguePlayer;
		[SerializeField] private WunderCamera _wunderCamera;
		[SerializeField] private KickableMaster _sitKickable;
		[SerializeField] private KickableMaster _runKickable;

		#endregion

		private void OnTriggerEnter2D(Collider2D collision)
		{
			// Contacts from any collider other than the dialogue collider are ignored.
			if (!collision.AreInstanceIdsEqual(_dialogueCollider))
			{
				return;
			}

			_dialoguePlayer.Play(_wrongDirectionDialogue);

			// Turning both off keeps the dialogue from replaying until RunLeft enables them again.
			_selfcollider.enabled = false;
			_dialogueCollider.enabled = false;
		}

		public void Sit()
		{
			bool isHatQuestCompleted = QuestManager.I.IsQuestCompleted(QuestName.ST_Hat);

			_animator.Play(isHatQuestCompleted ? kIdleWithHatStateHash : kIdleStateHash);
			_movableRoot.localPosition = _sitPoint.localPosition;

			UnlockSitKickable();
		}

		public void Jump()
		{
			_animator.Play(kRunStateHash);
			_movableRoot.localPosition = _jumpPoint.localPosition;
			_movableRoot.FlipLeft();

			UnlockRunKickable();
		}

		public void RunAway()
		{
			// The RunSpeed animator parameter is set before the movement tween starts.
			_animator.SetFloat(kRunSpeedFloatHash, _runSpeedAnimationMultiplier);

			RunRight();
		}

		private void RunRight()
		{
			Vector3 rightAnchor = _wunderCamera.anchors[WunderCamera.Anchor.Right];

			float from = _movableRoot.localPosition.x;
			float to = _bodyWidth + rightAnchor.x;
			float duration = GetRunDuration(from, to);

			// The OnComplete callbacks chain the sequence: RunRight, then RunLeft, then Disable.
			_movableRoot.DOLocalMoveX(to, duration)
				.SetEase(_runEasy)
				.OnComplete(RunLeft);
		}

		private void RunLeft()
		{
			float from = _movableRoot.localPosition.x;
			float to = _runLeftPoint.localPosition.x;
			float duration = GetRunDuration(from, to);

			_movableRoot.FlipRight();
			_selfcollider.enabled = true;
			_dialogueCollider.enabled = true;

			_movableRoot.DOLocalMoveX(to, duration)
				.SetEase(_runEasy)
				.OnComplete(Disable);
		}

		/// <summary>
		/// The absolute distance makes the duration the same in either direction.
		/// </summary>
		private float GetRunDuration(float targetPos, float destinationPos)
		{
			return Mathf.Abs(destinationPos - targetPos) / _runSpeed;
		}

		public void Disable()
		{
			gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Each of these two helpers leaves exactly one of the two kickables unlocked.
		/// </summary>
		private void UnlockSitKickable()
		{
			_sitKickable.Unlock();
			_runKickable.Lock();
		}

		private void UnlockRunKickable()
		{
			_sitKickable.Lock();
			_runKickable.Unlock();
		}
	}
}
