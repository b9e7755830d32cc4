/*
 * Moves a pupil transform between the points in _pupilPoints in an endless DOTween chain. Each
 * tween waits a random delay, glides for a random duration to the point RandomExcept picks from
 * the previous index in _last, and on completion starts the next hop.
 */
using DALRITRO.Utilities;
using DG.Tweening;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// <see cref="LND_TameChameleonPupil"/>
	/// </summary>
	public class LND_TameChameleonPupil : MonoBehaviour
	{
		[SerializeField] private Transform _pupil;
		[SerializeField] private Transform[] _pupilPoints;

		[SerializeField] private FloatRange _moveDuration = new FloatRange(1.5f, 2f);
		[SerializeField] private FloatRange _moveDelay = new FloatRange(1.5f, 2f);

		private int _last;

		private Tween _tween;

		public void Idle()
		{
			Stop();

			MovePupil();
		}

		private void MovePupil()
		{
			float duration = _moveDuration.Random();
			float delay = _moveDelay.Random();

			Transform data = _pupilPoints.RandomExcept(_last, out _last);

			_tween = _pupil.DOLocalMove(data.localPosition, duration)
					 	   .SetDelay(delay)
					 	   .OnComplete(MovePupil);
		}

		public void Stop()
		{
			// _tween always holds the latest hop, so killing it breaks the whole chain.
			TweenUtility.KillSafe(_tween);
		}
	}
}
