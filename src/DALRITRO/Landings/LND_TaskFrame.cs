/*
 * Moves a UI frame to a target's local Y. When the frame is already shown it tweens there, killing
 * any running tween first so two moves don't compete. When it is hidden it snaps there and then
 * shows itself.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_TaskFrame : MonoBehaviour
	{
		[SerializeField] private RectTransform _frameRectTransform;
		[SerializeField] private float _moveDuration = 0.5f;

		private DG.Tweening.Tween _tween;

		public void UpdatePosition(Transform target)
		{
			float y = target.localPosition.y;

			if (gameObject.activeSelf)
			{
				Utilities.TweenUtility.KillSafe(_tween);
				_tween = _frameRectTransform.DOLocalMoveY(y, _moveDuration);
			}
			else
			{
				_frameRectTransform.ReplaceLocalY(y);
				gameObject.SetActive(true);
			}
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
