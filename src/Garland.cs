/*
 * Runs an endless rotation of light-show patterns over the garland items. On wake it builds four
 * pattern actions, reorders them with Shuffle, and starts one. Each pattern is a coroutine that
 * drives the items' lights through the BaseGarlandLight fade calls and, when finished, calls
 * RunNextTwinkle to start the next, cycling the list. Item colors let some patterns light one
 * color group at a time, and an item's out-of-view number lengthens the snake's pause after that
 * item.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

public class Garland : MonoBehaviour
{
	[System.Serializable]
	private class Item
	{
		public int outOfViewNumber {
			get {
				return _outOfViewNumber;
			}
		}


		[SerializeField]
		private int _outOfViewNumber;

		[SerializeField]
		private GarlandColor _color;

		[SerializeField]
		private BaseGarlandLight[] _lights;


		public void TweenAlpha (float endAlpha, float duration)
		{
			for (int i = 0, count = _lights.Length; i < count; ++i) {
				_lights [i].TweenAlpha (endAlpha, duration);
			}
		}

		public void TweenAlpha (float endAlpha, float duration, int loops, DG.Tweening.LoopType loopType)
		{
			for (int i = 0, count = _lights.Length; i < count; ++i) {
				_lights [i].TweenAlpha (endAlpha, duration, loops, loopType);
			}
		}

		public void TweenAlphaWithColor (GarlandColor color, float endAlpha, float duration, int loops, DG.Tweening.LoopType loopType)
		{
			// Items of another color ignore the call, so color patterns can be broadcast to every
			// item.
			if (_color != color) {
				return;
			}


			TweenAlpha (endAlpha, duration, loops, loopType);
		}

		public void TweenAlphaWithColorSetDefaultsOnComplete (GarlandColor color, float endAlpha, float duration)
		{
			if (_color != color) {
				return;
			}


			for (int i = 0, count = _lights.Length; i < count; ++i) {
				_lights [i].TweenAlphaSetDefaultsOnComplete (endAlpha, duration);
			}
		}
	}



	private enum GarlandColor
	{
		Red,
		Green,
		Blue
	}


	[SerializeField]
	private Item[] _items;


	private readonly GarlandColor[] _colors = { GarlandColor.Red, GarlandColor.Green, GarlandColor.Blue };


	private int _twinkleId;
	private System.Action[] _twinkles;


	private void Awake ()
	{
		AddTwinkles ();
		RunNextTwinkle ();
	}


	private void AddTwinkles ()
	{
		_twinkles = new System.Action[] {
			() => {
				StartCoroutine (TwinkleAllAtOnce (6, .6f));
			},
			() => {
				StartCoroutine (TwinkleSnake (6, .03f));
			},
			() => {
				StartCoroutine (TwinkleByColor (4, .8f));
			},
			() => {
				StartCoroutine (TwinkleByColorHard (6, .5f));
			}
		};


		_twinkles.Shuffle ();
	}

	private void RunNextTwinkle ()
	{
		// The id is incremented before use, so the first run after wake plays index 1. With four
		// patterns the order is 1, 2, 3, 0, 1, and so on.
		_twinkleId = (++_twinkleId) % _twinkles.Length;

		_twinkles [_twinkleId] ();
	}


	private IEnumerator TwinkleAllAtOnce (int loops, float duration)
	{
		// A Yoyo tween with 2 loops rises and then falls, taking duration*2, so each flash
		// finishes before the next. For example, 0.6 s gives 1.2 s per flash.
		WaitForSeconds wait = new WaitForSeconds (duration * 2f);


		for (int i = 0; i < loops; ++i) {
			for (int j = 0, count = _items.Length; j < count; ++j) {
				_items [j].TweenAlpha (1.0f, duration, 2, DG.Tweening.LoopType.Yoyo);
			}


			yield return wait;
		}


		RunNextTwinkle ();
	}


	private IEnumerator TwinkleSnake (int loops, float duration)
	{
		float alpha = 1.0f;


		WaitForSeconds wait = new WaitForSeconds (duration);


		for (int i = 0; i < loops; ++i) {
			for (int k = 0, kmax = _items.Length; k < kmax; ++k) {
				Item item = _items [k];


				item.TweenAlpha (alpha, duration);


				int j = item.outOfViewNumber;

				bool useOutOfViewItem = j > 0;


				// An item with outOfViewNumber j > 0 holds the snake for duration*j instead of
				// duration. For example, 0.03 * 5 gives 0.15 s, and a new wait object is allocated
				// each time.
				yield return useOutOfViewItem ? new WaitForSeconds (duration * j) : wait;
			}


			// Each pass along the items switches between lighting (alpha 1) and darkening (alpha
			// 0).
			alpha = 1.0f - alpha;
		}


		RunNextTwinkle ();
	}


	private IEnumerator TwinkleByColor (int loops, float duration)
	{
		WaitForSeconds wait = new WaitForSeconds (duration * 2f);


		// Reorders the shared colors once per run; that order then repeats for every loop.
		_colors.Shuffle ();


		for (int i = 0; i < loops; ++i) {
			for (int k = 0, cmax = _colors.Length; k < cmax; ++k) {
				GarlandColor color = _colors [k];

				for (int j = 0, count = _items.Length; j < count; ++j) {
					_items [j].TweenAlphaWithColor (color, 1.0f, duration, 2, DG.Tweening.LoopType.Yoyo);
				}


				yield return wait;
			}
		}


		RunNextTwinkle ();
	}

	private IEnumerator TwinkleByColorHard (int loops, float duration)
	{
		// The wait equals the tween length, and each light snaps back to its starting alpha when
		// its fade completes, so the colors flash on and cut off instead of fading back.
		WaitForSeconds wait = new WaitForSeconds (duration);


		_colors.Shuffle ();


		for (int i = 0; i < loops; ++i) {
			for (int k = 0, cmax = _colors.Length; k < cmax; ++k) {
				GarlandColor color = _colors [k];

				for (int j = 0, count = _items.Length; j < count; ++j) {
					_items [j].TweenAlphaWithColorSetDefaultsOnComplete (color, 1.0f, duration);
				}


				yield return wait;
			}
		}


		RunNextTwinkle ();
	}
}
