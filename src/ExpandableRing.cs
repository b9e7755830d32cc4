/*
 * Plays a staggered ripple over a list of UI rings. Each public call starts a coroutine that
 * triggers the rings in array order and waits interval seconds between them. Each ring resets its
 * alpha and size, tweens its size to endSize with OutSine while fading, and deactivates its
 * graphic when the size tween completes. The two variants differ only in the alpha path and reach
 * the shared coroutine as an ExpandDelegate.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class ExpandableRing : MonoBehaviour
{
	[System.Serializable]
	private class Ring
	{
		[SerializeField]
		private DALRITRO.Utilities.GraphicRing _graphic;
		

		private DG.Tweening.Tween _sizeTween;
		private DG.Tweening.Tween _alphaTween;


		public void ExpandWithFadeOut (Vector2 startSize, Vector2 endSize, float duration, bool isIndependentUpdate)
		{
			// Completing snaps a ring that is still running to its end and fires its Disable
			// callback, so Enable has to come after this call or the ring would be hidden again.
			CompleteTweens ();


			Enable ();


			DALRITRO.Utilities.ColorUtility.SetAlpha (_graphic, 1.0f);
			_graphic.rectTransform.sizeDelta = startSize;


			_alphaTween = _graphic.DOFade (.0f, duration).SetUpdate (isIndependentUpdate);
			_sizeTween = _graphic.rectTransform.DOSizeDelta (endSize, duration).SetEase (DG.Tweening.Ease.OutSine).OnComplete (Disable).SetUpdate (isIndependentUpdate);
		}

		public void ExpandWithFadeInFadeOut (Vector2 startSize, Vector2 endSize, float duration, bool isIndependentUpdate)
		{
			CompleteTweens ();


			Enable ();


			// Each half of the fade gets half the time. For example, duration 1 fades in over 0.5
			// s and out over 0.5 s, so alpha reaches 0 just as the size tween ends.
			float alphaDuration = duration * .5f;


			DALRITRO.Utilities.ColorUtility.SetAlpha (_graphic, .0f);
			_graphic.rectTransform.sizeDelta = startSize;


			_alphaTween = DG.Tweening.DOTween.Sequence ()
				.Append (_graphic.DOFade (1.0f, alphaDuration))
				.Append (_graphic.DOFade (.0f, alphaDuration)).SetUpdate (isIndependentUpdate);
			_sizeTween = _graphic.rectTransform.DOSizeDelta (endSize, duration).SetEase (DG.Tweening.Ease.OutSine).OnComplete (Disable).SetUpdate (isIndependentUpdate);
		}


		private void CompleteTweens ()
		{
			if (_sizeTween != null) {
				_sizeTween.Complete ();
			}


			if (_alphaTween != null) {
				_alphaTween.Complete ();
			}
		}


		private void Enable ()
		{
			_graphic.gameObject.SetActive (true);
		}

		private void Disable ()
		{
			_graphic.gameObject.SetActive (false);
		}
	}



	public int count {
		get {
			// Returns 0 when no ring array is assigned.
			return _rings != null ? _rings.Length : 0;
		}
	}


	[SerializeField]
	private Ring[] _rings;


	private delegate void ExpandDelegate (Ring ring, Vector2 startSize, Vector2 endSize, float duration, bool isIndependentUpdate);


	public void ExpandWithFadeOut (Vector2 startSize, Vector2 endSize, float duration, float interval, bool isIndependentUpdate = false)
	{
		StartCoroutine (ExpandCoroutine (startSize, endSize, duration, interval, isIndependentUpdate, ExpandWithFadeOut));
	}

	public void ExpandWithFadeInFadeOut (Vector2 startSize, Vector2 endSize, float duration, float interval, bool isIndependentUpdate = false)
	{
		StartCoroutine (ExpandCoroutine (startSize, endSize, duration, interval, isIndependentUpdate, ExpandWithFadeInFadeOut));
	}


	private IEnumerator ExpandCoroutine (Vector2 startSize, Vector2 endSize, float duration, float interval, bool isIndependentUpdate, ExpandDelegate expand)
	{
		// One wait object is reused for every step. WaitForSeconds runs on scaled time even when
		// isIndependentUpdate makes the tweens ignore it. The wait also follows the last ring.
		WaitForSeconds wait = new WaitForSeconds (interval);


		for (int i = 0, count = _rings.Length; i < count; ++i) {
			expand (_rings [i], startSize, endSize, duration, isIndependentUpdate);


			yield return wait;
		}
	}


	/// <summary>
	/// Static adapters matching ExpandDelegate let the coroutine call either Ring method.
	/// </summary>
	private static void ExpandWithFadeOut (Ring ring, Vector2 startSize, Vector2 endSize, float duration, bool isIndependentUpdate)
	{
		ring.ExpandWithFadeOut (startSize, endSize, duration, isIndependentUpdate);
	}
	
	private static void ExpandWithFadeInFadeOut (Ring ring, Vector2 startSize, Vector2 endSize, float duration, bool isIndependentUpdate)
	{
		ring.ExpandWithFadeInFadeOut (startSize, endSize, duration, isIndependentUpdate);
	}
}
