/*
 * An arrow on one side of a speech bubble. It holds the layout settings the positioner copies onto
 * the frame, and it slides along its holder when the frame is pushed back on screen. Its border is
 * measured once in Init, which Awake calls and which ignores repeat calls.
 */
using UnityEngine;
using UnityEngine.UI;


public class SpeechBubbleArrow : MonoBehaviour
{
	public RectOffset safeBorder;
	
	public TextAnchor frameAlignment;

	public Vector2 ownerOffset;

	public Vector2 bubblePivot;

	[SerializeField]
	private RectTransform _holderTransform;

	[SerializeField]
	private HorizontalOrVerticalLayoutGroup _bubbleLayout;
	
	private bool _isInitialized;

	private Vector2 _initialPosition;

	private RectTransform _rectTransform;

	private Rect _holderBorder;


	private void Awake()
	{
		Init();
	}


	public void Init()
	{
		if (!_isInitialized)
		{
			_isInitialized = true;

			_rectTransform   = GetComponent<RectTransform>();
			_initialPosition = _rectTransform.anchoredPosition;

			CalculateBorder();
		}
	}


	public void AdjustPosition(Vector2 frameOffset, SideSpeechBubblePositioner.ArrowPosition arrowPosition)
	{
		// Shrinks the holder rect by the precomputed border, so the arrow stays clear of the
		// padding and its own size at both ends.
		var holderRect = _holderTransform.rect;
		holderRect.min -= _holderBorder.min;
        holderRect.max -= _holderBorder.max;

        var holderHalfSize = holderRect.size * 0.5f;
        // The arrow moves opposite to the frame's shift, only along its edge, clamped to half the
        // shrunk holder size.
        var holderOffset = -frameOffset;
        switch (arrowPosition)
        {
	        case SideSpeechBubblePositioner.ArrowPosition.Left:
	        case SideSpeechBubblePositioner.ArrowPosition.Right:
		        holderOffset.x = 0;
		        holderOffset.y = Mathf.Clamp(holderOffset.y, -holderHalfSize.y, holderHalfSize.y);
		        break;
	        
            case SideSpeechBubblePositioner.ArrowPosition.Down:
            case SideSpeechBubblePositioner.ArrowPosition.Up:
	           holderOffset.x = Mathf.Clamp(holderOffset.x, -holderHalfSize.x, holderHalfSize.x);
	           holderOffset.y = 0;
               break;
        }

		_rectTransform.anchoredPosition = _initialPosition + holderOffset;
	}


	private void CalculateBorder()
	{
		var layoutGroupPadding = _bubbleLayout.padding;
		_holderBorder   = new Rect(-layoutGroupPadding.left, -layoutGroupPadding.bottom, layoutGroupPadding.horizontal, layoutGroupPadding.vertical);
		var arrowSize   = _rectTransform.rect.size;
		// A rotation near 90 or 270 degrees swaps width and height, so the border uses the arrow's
		// on-screen size.
		if (Mathf.Approximately(Mathf.Abs(_rectTransform.eulerAngles.z), 90f) || Mathf.Approximately(Mathf.Abs(_rectTransform.eulerAngles.z), 270f))
		{
			arrowSize = new Vector2(arrowSize.y, arrowSize.x);
		}
		_holderBorder.min -= arrowSize;
		_holderBorder.max += arrowSize;
		// Halving leaves half of the padding plus the arrow size on each side. Left padding 20 and
		// arrow width 30 trim the left end by 25.
		_holderBorder.min   *= 0.5f;
		_holderBorder.max   *= 0.5f;
	}
}
