/*
 * Moves a pupil between random points in an endless chain of tweens: each move's completion starts
 * the next, with a random duration and delay, until Stop kills the current tween.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class DDL_ChameleonPupil : MonoBehaviour
	{
		[SerializeField]
		private Transform _pupil;

		[SerializeField]
		private Transform[] _pupilPoints;

		[SerializeField]
		private FloatRange _moveDuration = new FloatRange(1.5f, 2f);

		[SerializeField]
		private FloatRange _moveDelay = new FloatRange(1.5f, 2f);
		
		private int _last;

		private Tween _tween;

		public void Init()
		{
			MovePupil();
		}
		
		private void MovePupil()
		{
			var duration = _moveDuration.Random();
			var delay = _moveDelay.Random();
			// RandomExcept receives the previous index in _last and writes the new one back to it.
			var point = _pupilPoints.RandomExcept(_last, out _last);

			_tween = _pupil.DOLocalMove(point.localPosition, duration)
				.SetDelay(delay)
				.OnComplete(MovePupil);
		}
		
		public void Stop()
		{
			_tween.KillSafe();
		}
	}
}
