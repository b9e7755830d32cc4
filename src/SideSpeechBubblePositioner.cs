/*
 * Keeps a speech bubble attached to a world-space owner on each LateUpdate. It moves itself to the
 * owner's canvas position, then offsets the frame by the active arrow's owner offset and safe
 * border. Optionally it switches the arrow side when the owner leaves the viewport. It can also
 * push the frame back inside the canvas and slide the arrow so it still points at the owner. Init
 * must run first.
 */
using UnityEngine;
using UnityEngine.UI;


public class SideSpeechBubblePositioner: BaseSpeechBubblePositioner
{
	public enum ArrowPosition
	{
		Down,
		Left,
		Up,
		Right,
	}


	private const int kCornersCount = 4;


	[SerializeField]
	private bool _autoArrowPosition;

	[SerializeField]
	private bool _stayOnScreen = true;

	[SerializeField]
	private ArrowPosition _arrowPosition;

	[SerializeField]
	private SpeechBubbleArrow _upArrow;

	[SerializeField]
	private SpeechBubbleArrow _downArrow;

	[SerializeField]
	private SpeechBubbleArrow _leftArrow;

	[SerializeField]
	private SpeechBubbleArrow _rightArrow;


	private SpeechBubbleArrow _activeArrow;

	private ArrowPosition _defaultArrowPosition;

	/// <summary>
	/// Reused each frame, so corner queries allocate nothing.
	/// </summary>
	private Vector3[]
		_canvasCorners = new Vector3[kCornersCount],
		_worldCorners = new Vector3[kCornersCount],
		_localCorners = new Vector3[kCornersCount];

	/// <summary>
	/// The frame position before the on-screen correction, and the base that correction is added
	/// to.
	/// </summary>
	private Vector2 _vanillaFramePosition;


	public ArrowPosition arrowPosition
	{
		get { return _arrowPosition; }
		// Only a real change swaps arrows and updates the frame padding and pivots.
		set {
			if (value != _arrowPosition)
			{
				_arrowPosition = value;
				SetActiveArrow();
			}
		}
	}


	protected void LateUpdate()
	{
		UpdatePosition();
	}


	public override void Init()
	{
		base.Init();

		InitArrows();
		SetActiveArrow();
	}


	private void InitArrows()
	{
		_defaultArrowPosition = _arrowPosition;

		_downArrow.gameObject.SetActive(false);
		_leftArrow.gameObject.SetActive(false);
		_upArrow.gameObject.SetActive(false);
		_rightArrow.gameObject.SetActive(false);
	}


	private void SetActiveArrow()
	{
		if (null != _activeArrow)
		{
			_activeArrow.gameObject.SetActive(false);
		}

		switch (_arrowPosition)
		{
			case ArrowPosition.Down: _activeArrow  = _downArrow; break;
			case ArrowPosition.Left: _activeArrow  = _leftArrow; break;
			case ArrowPosition.Up: _activeArrow    = _upArrow; break;
			case ArrowPosition.Right: _activeArrow = _rightArrow; break;
		}

		_activeArrow.gameObject.SetActive(true);

		UpdateFrame();
	}


	private void UpdateFrame()
	{
		if (null != _frameLayout)
		{
			_frameLayout.padding			           = _activeArrow.safeBorder;
			_frameLayout.childAlignment		           = _activeArrow.frameAlignment;
		}

		_frame.pivot	      = _activeArrow.bubblePivot;
		_bubbleTransform.pivot = _activeArrow.bubblePivot;
	}


	private void UpdateFramePosition()
	{
		Vector3 ownerOffset = _owner.TransformPoint(_activeArrow.ownerOffset);
		Vector2 viewPos =  _rootCamera.WorldToViewportPoint(ownerOffset);
		viewPos.Scale(_rootTransform.rect.size);
		// Viewport coordinates in 0..1 are scaled to canvas units. For example, (0.5, 0.25) on a
		// 1920×1080 canvas gives (960, 270). The result is then made relative to this transform's
		// own position.
		_vanillaFramePosition = viewPos - _rectTransform.anchoredPosition;

		switch (_arrowPosition)
		{
			case ArrowPosition.Left:
			case ArrowPosition.Right:
				// Shifts along the arrow's edge by half the safe-border imbalance; top 10 and
				// bottom 30 move the frame down by 10.
				_vanillaFramePosition.y += (_activeArrow.safeBorder.top - _activeArrow.safeBorder.bottom) * 0.5f;
				break;

			case ArrowPosition.Down:
			case ArrowPosition.Up:
				_vanillaFramePosition.x += (_activeArrow.safeBorder.right - _activeArrow.safeBorder.left) * 0.5f;
				break;
		}

		_frame.anchoredPosition = _vanillaFramePosition;
	}


	protected override void UpdatePosition()
	{
		if (null != _owner)
		{
			var ownerPosition = _owner.position;
			Vector2 viewPos =  _rootCamera.WorldToViewportPoint(ownerPosition);
			viewPos.Scale(_rootTransform.rect.size);
			_rectTransform.anchoredPosition = viewPos;

			UpdateFramePosition();

			// The frame position above was computed with the arrow that was active before any
			// switch made here.
			if (_autoArrowPosition)
			{
				AutoChangeArrowPosition();
			}

			if (_stayOnScreen)
			{
				RespectScreenBounds();
			}
		}
	}


	private void RespectScreenBounds()
	{
		if (_frameGameObject.activeInHierarchy)
		{
			_rootTransform.GetLocalCorners(_canvasCorners);
			_frame.GetWorldCorners(_worldCorners);

			// Only indices 0 and 2 are converted: the bottom-left and top-right corners in Unity's
			// corner order.
			for (int i = 0; i < kCornersCount; i += 2)
			{
				_localCorners[i] = _rootTransform.InverseTransformPoint(_worldCorners[i]);
			}

			Vector3
				topLeftCorner     = _localCorners[2],
				bottomRightCorner = _localCorners[0],
				topLeftBorder     = _canvasCorners[2],
				bottomRightBorder = _canvasCorners[0];

			// Each value is the push that brings an edge back inside. A frame right edge at 1000
			// against a canvas right edge at 960 gives -40 on x.
			float
				topOverBorder    = Mathf.Min(0, topLeftBorder.y - topLeftCorner.y),
				rightOverBorder  = Mathf.Max(0, bottomRightBorder.x - bottomRightCorner.x),
				leftOverBorder   = Mathf.Min(0, topLeftBorder.x - topLeftCorner.x),
				bottomOverBorder = Mathf.Max(0, bottomRightBorder.y - bottomRightCorner.y);

			var resultOffset = new Vector2(leftOverBorder + rightOverBorder, topOverBorder + bottomOverBorder);

			_frame.anchoredPosition = _vanillaFramePosition + resultOffset;
			_activeArrow.AdjustPosition(resultOffset, _arrowPosition);
		}
	}


	private void AutoChangeArrowPosition()
	{
		Vector3 ownerPosition   = _owner.TransformPoint(Vector3.zero);
		Vector2 ownerViewPosition = _rootCamera.WorldToViewportPoint(ownerPosition);
		
		// Inside the viewport the default side returns. Outside it, later checks win, so for (1.2,
		// -0.1) Down is set and then replaced by Right.
		if (!(ownerViewPosition.x > 1) && !(ownerViewPosition.x < 0) && !(ownerViewPosition.y < 0) && !(ownerViewPosition.y > 1))
		{
			arrowPosition = _defaultArrowPosition;
		}
		else
		{
			if (ownerViewPosition.y > 1)
			{
				arrowPosition = ArrowPosition.Up;
			}
			if (ownerViewPosition.y < 0)
			{
				arrowPosition = ArrowPosition.Down;
			}
			if (ownerViewPosition.x < 0)
			{
				arrowPosition = ArrowPosition.Left;
			}
			if (ownerViewPosition.x > 1)
			{
				arrowPosition = ArrowPosition.Right;
			}
		}
	}
}
