/*
 * Shows a hint icon in a speech bubble for a configured duration, either for an obstacle type or
 * for a quest. Each request replaces the running show coroutine. If the bubble is already visible,
 * it is hidden first and awaited until fully hidden, then shown with the new icon after a short
 * pause. Cancel ends the current display early.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

namespace Race
{
	public class OwlySpeechBubble : AnimatedSpeechBubble
	{
		private const float kTinyDelay = 0.1f;

		[SerializeField] private Image _icon;
		[SerializeField] private FloatVariable _showDuration;
		[SerializeField] private OwlyHintContainer _hintContainer;

		private WaitForSeconds _tinyWait;
		private Coroutine _showCoroutine;
		private bool _isCanceled;

		#region Init

		protected override void InitInternal()
		{
			base.InitInternal();

			_tinyWait = new WaitForSeconds(kTinyDelay);
		}

		#endregion

		#region Methods

		public void Cancel()
		{
			_isCanceled = true;
		}

		public bool WarnAboutDanger(UsualObstacleType type)
		{
			var sprite = _hintContainer[type];
			return TryShow(sprite);
		}

		public bool WarnAboutQuest()
		{
			var sprite = _hintContainer.questSprite;
			return TryShow(sprite);
		}

		private bool TryShow(Sprite sprite)
		{
			if (null != sprite)
			{
				// Stopping the previous coroutine keeps one display timer running at a time.
				this.StopCoroutineSafe(ref _showCoroutine);
				_showCoroutine = StartCoroutine(ShowCoroutine(sprite));
				return true;
			}
			return false;
		}

		private IEnumerator ShowCoroutine(Sprite sprite)
		{
			// Cleared here so a Cancel made before this request does not suppress it.
			_isCanceled = false;

			if (_isShown)
			{
				Hide(false);
				while (_isShown)
				{
					yield return null;
				}
				yield return _tinyWait;
			}

			if (!_isCanceled)
			{
				_icon.sprite = sprite;

				Show();

				var time = 0f;
				while (time < _showDuration.value && !_isCanceled)
				{
					time += Time.deltaTime;
					yield return null;
				}

				Hide(false);
			}
		}

		#endregion
	}
}
