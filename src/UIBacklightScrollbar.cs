/*
 * Backlight element that scrolls a ScrollRect while a direction is held. UpdateInput takes the
 * horizontal or vertical path from the scroll rect's horizontal flag. Repeat input starts a
 * coroutine for that direction and button release stops it; hiding, or a mouse press over the
 * element, also stops them. Each coroutine moves the content by _step units per frame, and one
 * field per direction keeps at most one coroutine running for it.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UIBacklightScrollbar : BaseBacklight
{
	#region Fields
	/// <summary>
	/// Action ids passed to GetButtonUp to detect release of each direction.
	/// </summary>
	private const int kUpAction = 17;
	private const int kDownAction = 18;
	private const int kLeftAction = 19;
	private const int kRightAction = 20;

	[SerializeField]
	private ScrollRect _scrollRect;
	[SerializeField]
	private Graphic _handleGraphic;
	/// <summary>
	/// Content units moved per frame, not per second, so scroll speed follows the frame rate.
	/// </summary>
	[SerializeField]
	private float _step = 5;

	/// <summary>
	/// Non-null while that direction's coroutine runs; the Stop methods pass them by ref to
	/// StopCoroutineSafe.
	/// </summary>
	private Coroutine _upCoroutine;
	private Coroutine _downCoroutine;
	private Coroutine _rightCoroutine;
	private Coroutine _leftCoroutine;
	#endregion

	#region Properties
	public override bool isAccessible
	{
		get { return _handleGraphic.raycastTarget; }
		protected set { _handleGraphic.raycastTarget = value; }
	}
	#endregion

	#region Methods
	#region Base
	public override bool Hide()
	{
		// All four scroll coroutines are stopped only when the base reports a successful hide.
		bool result = base.Hide();

		// handles cases like on click back to pause or another menu
		if (result)
		{
			StopScrollingUp();
			StopScrollingDown();
			StopScrollingRight();
			StopScrollingLeft();
		}

		return result;
	}

	public sealed override bool UpdateInput(InputPlayer inputPlayer)
	{
		// A scroll rect with both axes enabled is driven only horizontally.
		if (_scrollRect.horizontal)
		{
			return UpdateInputHorizontal(inputPlayer);
		}

		return UpdateInputVertical(inputPlayer);
	}
	#endregion

	#region Private
	/// <summary>
	/// Order sets precedence: right beats left, and a repeat starts scrolling before any release is
	/// checked. When nothing else matches, holding either direction still reports the input as
	/// handled.
	/// </summary>
	private bool UpdateInputHorizontal(InputPlayer inputPlayer)
	{
		// we don't want to scroll continously when player click on scrollbar with mouse and drag to handle
		if (_isPointerEnter && UnityEngine.Input.GetMouseButton(0))
		{
			StopScrollingRight();
			StopScrollingLeft();

			return false;
		}

		if (inputPlayer.rightRepeat)
		{
			StartScrollingRight();

			return true;
		}

		if (inputPlayer.leftRepeat)
		{
			StartScrollingLeft();

			return true;
		}

		if (inputPlayer.GetButtonUp(kRightAction))
		{
			StopScrollingRight();

			return false;
		}

		if (inputPlayer.GetButtonUp(kLeftAction))
		{
			StopScrollingLeft();

			return false;
		}

		return inputPlayer.rightHeld || inputPlayer.leftHeld;
	}

	/// <summary>
	/// Vertical mirror of the horizontal path; up is checked before down.
	/// </summary>
	private bool UpdateInputVertical(InputPlayer inputPlayer)
	{
		// we don't want to scroll continously when player click on scrollbar with mouse and drag to handle
		if (_isPointerEnter && UnityEngine.Input.GetMouseButton(0))
		{
			StopScrollingUp();
			StopScrollingDown();

			return false;
		}

		if (inputPlayer.upRepeat)
		{
			StartScrollingUp();

			return true;
		}

		if (inputPlayer.downRepeat)
		{
			StartScrollingDown();

			return true;
		}

		if (inputPlayer.GetButtonUp(kUpAction))
		{
			StopScrollingUp();

			return false;
		}

		if (inputPlayer.GetButtonUp(kDownAction))
		{
			StopScrollingDown();

			return false;
		}

		return inputPlayer.upHeld || inputPlayer.downHeld;
	}

	/// <summary>
	/// The content height is sampled once, and the coroutine tracks its own position, so a drag
	/// made elsewhere is overwritten on the next frame. Example: height 1000, position 0.5 and step
	/// 5 give 505, or 0.505. InverseLerp clamps to the range 0 to 1, so scrolling halts at the ends
	/// while the loop keeps running until stopped.
	/// </summary>
	private IEnumerator StartVerticalScrollingCoroutine(bool up)
	{
		float step = up ? _step : -_step;
		float contentHeight = _scrollRect.content.rect.height;
		float normPosition = _scrollRect.verticalNormalizedPosition;

		while (true)
		{
			float position = Mathf.Lerp(0, contentHeight, normPosition) + step;
			normPosition = Mathf.InverseLerp(0, contentHeight, position);
			_scrollRect.verticalNormalizedPosition = normPosition;

			yield return null;
		}
	}

	private IEnumerator StartHorizontalScrollingCoroutine(bool right)
	{
		float step = right ? _step : -_step;
		float contentWidth = _scrollRect.content.rect.width;
		float normPosition = _scrollRect.horizontalNormalizedPosition;

		while (true)
		{
			float position = Mathf.Lerp(0, contentWidth, normPosition) + step;
			normPosition = Mathf.InverseLerp(0, contentWidth, position);
			_scrollRect.horizontalNormalizedPosition = normPosition;

			yield return null;
		}
	}

	private void StartScrollingUp()
	{
		// The null check keeps a repeating input from starting a second coroutine for the same
		// direction; opposite directions can still run at once.
		if (null == _upCoroutine)
		{
			_upCoroutine = StartCoroutine(StartVerticalScrollingCoroutine(true));
		}
	}

	private void StartScrollingDown()
	{
		if (null == _downCoroutine)
		{
			_downCoroutine = StartCoroutine(StartVerticalScrollingCoroutine(false));
		}
	}

	private void StartScrollingRight()
	{
		if (null == _rightCoroutine)
		{
			_rightCoroutine = StartCoroutine(StartHorizontalScrollingCoroutine(true));
		}
	}

	private void StartScrollingLeft()
	{
		if (null == _leftCoroutine)
		{
			_leftCoroutine = StartCoroutine(StartHorizontalScrollingCoroutine(false));
		}
	}

	private void StopScrollingUp()
	{
		CoroutineUtility.StopCoroutineSafe(this, ref _upCoroutine);
	}

	private void StopScrollingDown()
	{
		CoroutineUtility.StopCoroutineSafe(this, ref _downCoroutine);
	}

	private void StopScrollingRight()
	{
		CoroutineUtility.StopCoroutineSafe(this, ref _rightCoroutine);
	}

	private void StopScrollingLeft()
	{
		CoroutineUtility.StopCoroutineSafe(this, ref _leftCoroutine);
	}
	#endregion
	#endregion
}
