using UnityEngine;

/// <summary>
/// A speech bubble on a canvas group: Init once, then Show and Hide; the internal hooks return
/// false when the bubble is already in the asked state, so subclasses add their effects only on a
/// real change.
/// </summary>
public abstract partial class BaseSpeechBubble : MonoBehaviour
{
	[SerializeField]
	protected CanvasGroup	_canvasGroup;

	protected bool			_isInited;
	protected bool			_isShown;

	public bool isShown { get { return _isShown; } }

	/// <summary>
	/// Raised after the bubble went from shown to hidden.
	/// </summary>
	public event System.Action onHide;

	protected virtual void OnDestroy()
	{
		if (_isInited)
		{
			Unsubscribe();
		}
	}

	public void Init()
	{
		if (_isInited)
		{
			return;
		}

		_isInited = true;
		InitInternal();
		Subscribe();
	}

	public void Show()
	{
		Init();
		ShowInternal();
	}

	/// <summary>
	/// A smooth hide lets the subclass play its hide animation; otherwise the bubble goes at once.
	/// </summary>
	public void Hide(bool smoothly)
	{
		bool isHidden = smoothly ? HideSmoothly() : HideImmediately();
		if (isHidden)
		{
			onHide?.Invoke();
		}
	}

	protected virtual void InitInternal()
	{
	}

	protected virtual bool ShowInternal()
	{
		if (_isShown)
		{
			return false;
		}

		_isShown = true;
		return true;
	}

	protected virtual bool HideSmoothly()
	{
		return HideImmediately();
	}

	protected virtual bool HideImmediately()
	{
		if (!_isShown)
		{
			return false;
		}

		_isShown = false;
		return true;
	}

	protected virtual void Subscribe()
	{
	}

	protected virtual void Unsubscribe()
	{
	}
}
