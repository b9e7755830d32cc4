/*
 * Base for components that place a speech bubble's frame on a canvas relative to an owner
 * transform seen through a camera. Init must run before any position update, because it fills the
 * cached canvas, rect transform and frame layout references that subclasses read. If no camera was
 * assigned, Camera.main is used.
 */
using UnityEngine;
using UnityEngine.UI;


public abstract class BaseSpeechBubblePositioner : MonoBehaviour
{
	[SerializeField]
	protected Transform _owner;

	[SerializeField]
	protected RectTransform _frame;

	[SerializeField]
	protected RectTransform _bubbleTransform;

	[SerializeField]
	protected Camera _rootCamera;


	protected Canvas _rootCanvas;

	protected RectTransform _rectTransform;

	protected RectTransform _rootTransform;

	protected HorizontalOrVerticalLayoutGroup _frameLayout;

	protected GameObject _frameGameObject;


	public Transform owner
	{
		get { return _owner; }
		set { _owner = value; }
	}

	public Camera rootCamera
	{
		get { return _rootCamera; }
		set { _rootCamera = value; }
	}


	protected abstract void UpdatePosition();


	public virtual void Init()
	{
		CaptureComponents();
	}


	private void CaptureComponents()
	{
		if (null == _rootCamera)
		{
			_rootCamera = Camera.main;
		}

		_rootCanvas      = GetComponentInParent<Canvas>();
		_rootTransform   = _rootCanvas.GetComponent<RectTransform>();
		_rectTransform   = GetComponent<RectTransform>();
		// May be null when the frame has no layout group, and users of it check before use.
		_frameLayout     = _frame.GetComponent<HorizontalOrVerticalLayoutGroup>();
		_frameGameObject = _frame.gameObject;
	}
}
