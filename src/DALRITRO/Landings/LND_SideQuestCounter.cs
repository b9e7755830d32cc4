using DG.Tweening;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// On-screen counter of a side quest, faded in and out by dialogue events or shown at once on
	/// load.
	/// </summary>
	public class LND_SideQuestCounter : MonoBehaviour
	{
		[SerializeField]
		private CanvasGroup _canvasGroup;

		[SerializeField]
		private float _fadeDuration = 0.5f;

		private Tween _tween;

		public void Show()
		{
			KillTween();
			_canvasGroup.alpha = 1f;
		}

		public virtual void FadeIn()
		{
			Fade(1f);
		}

		public virtual void FadeOut()
		{
			Fade(0f);
		}

		private void Fade(float alpha)
		{
			KillTween();
			_tween = _canvasGroup.DOFade(alpha, _fadeDuration);
		}

		private void KillTween()
		{
			if (_tween != null)
			{
				_tween.Kill();
				_tween = null;
			}
		}
	}
}
