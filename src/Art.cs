/*
 * Base component for an inventory item that can be opened, closed or used in one of three views.
 * Init registers every backlight with the input zone manager under ZoneName.InventoryArt, then
 * applies the view's scale and visibility. Open, Close and Use flip the shared _isOpened flag,
 * toggle the root canvas group, raise the static onOpen or onClosed event, and then call the
 * matching overridable hook. Subclasses change behaviour only through the Internal hooks,
 * SetActive and ScaleToBag.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DALRITRO.Utilities;

public abstract class Art : MonoBehaviour
{
	public enum ArtView
	{
		Open,
		Receive,
		JamSession
	}

	/// <summary>
	/// The events are static, so one subscriber hears every item; the instance is passed in to tell
	/// them apart.
	/// </summary>
	public delegate void OnOpen(Art art);
	public static event OnOpen onOpen;

	/// <summary>
	/// used is true only when raised from Use, and false when raised from Close.
	/// </summary>
	public delegate void OnClosed(Art art, bool used);
	public static event OnClosed onClosed;

	public abstract ArtName artName { get; }
	
	public RectTransform itemRectTransform { get { return _itemRectTransform; } }
	public Presentation presentation { get { return _presentation; } }
	public CanvasGroup itemCanvasGroup { get { return _itemCanvasGroup; } }

	[Serializable]
	public struct Presentation
	{
		public string titleKey;
		public AudioClip sound;
		public float soundDelay;
		public float moveUpHeight;
		public float moveUpDelay;
		public float moveUpDuration;
		public ArtifactPresentationEffect effect;
	}

	[SerializeField]
	protected Vector3 _openScale;
	[SerializeField]
	protected Vector3 _receiveScale;
	[SerializeField]
	protected Vector3 _bagScale;
	[SerializeField]
	private SimpleAchievement _achievement;
	[SerializeField]
	private CanvasGroup _rootCanvasGroup;
	[SerializeField]
	private CanvasGroup _itemCanvasGroup;
	[SerializeField]
	private RectTransform _itemRectTransform;
	[SerializeField]
	private BaseBacklight[] _backlights;
	[SerializeField]
	private Presentation _presentation;
	
	protected bool _isOpened;
	protected ArtView _artView;

	/// <summary>
	/// Backlights are registered before SetView, which then switches them on or off to suit the
	/// view.
	/// </summary>
	public virtual void Init(ArtView view, InputZoneManager zoneManager)
	{
		SendBacklightsToInputZone(zoneManager);
		SetView(view);
	}

	public virtual void ScaleToBag(float duration, TweenCallback onComplete)
	{
		_itemRectTransform.DOScale(_bagScale, duration).OnComplete(onComplete);
	}

	/// <summary>
	/// Open shows the buttons but hides the root. Receive hides the buttons and leaves the root's
	/// visibility unchanged. JamSession hides both. The stored view later decides whether Open and
	/// Close play a click and whether Use may run while closed.
	/// </summary>
	public void SetView(ArtView view)
	{
		switch (view)
		{
			case ArtView.Open:
				SetScale(_openScale);
				SetActive(false);
				SetButtonsActive(true);
				break;
			case ArtView.Receive:
				SetScale(_receiveScale);
				SetButtonsActive(false);
				break;
			case ArtView.JamSession:
				SetScale(_openScale);
				SetActive(false);
				SetButtonsActive(false);
				break;
		}
		_artView = view;
	}

	public void Open()
	{
		// Repeated calls while already open do nothing, so the event and hook fire once per
		// opening.
		if (_isOpened)
			return;
	
		_isOpened = true;
		SetActive(true);
		// The event is raised before OpenInternal, so listeners run before the subclass hook.
		RaiseOpenEvent();
		OpenInternal();

		if (ArtView.JamSession != _artView)
			UnityAutoSingleton<GameUIAudioReceiver, UnityAutoSingleton.ImmortalAspect, GameUIAudioReceiver.ResourceAspect>.I.Click();
	}

	public void Close()
	{
		if (!_isOpened)
			return;

		_isOpened = false;
		SetActive(false);
		RaiseCloseEvent(false);
		CloseInternal();

		if (ArtView.JamSession != _artView)
			UnityAutoSingleton<GameUIAudioReceiver, UnityAutoSingleton.ImmortalAspect, GameUIAudioReceiver.ResourceAspect>.I.Click();
	}

	public void Use()
	{
		// In JamSession view Use proceeds even when the item is not opened; in other views it
		// needs an open item.
		if (!_isOpened && ArtView.JamSession != _artView)
			return;

		_isOpened = false;
		SetActive(false);
		RaiseCloseEvent(true);
		UseInternal();
	}

	public void OnBeforePresentation()
	{
		_achievement.Trigger();
	}

	/// <summary>
	/// Runs the use hook directly, without touching _isOpened or visibility and without raising
	/// onClosed.
	/// </summary>
	public void OnPresentation()
	{
		UseInternal();
	}

	protected virtual void OpenInternal() {}
	protected virtual void CloseInternal() {}
	protected virtual void UseInternal() {}

	protected void SetScale(Vector3 scale)
	{
		_itemRectTransform.localScale = scale;
	}

	protected virtual void SetActive(bool isActive)
	{
		if (isActive)
			CanvasUtility.Show(_rootCanvasGroup);
		else
			CanvasUtility.Hide(_rootCanvasGroup);
	}

	protected void SetButtonsActive(bool isActive)
	{
		for (int i = 0, l = _backlights.Length; i < l; ++i)
			_backlights[i].gameObject.SetActive(isActive);
	}

	private void SendBacklightsToInputZone(InputZoneManager zoneManager)
	{
		for (int i = 0, l = _backlights.Length; i < l; ++i)
			zoneManager.AddBacklight(ZoneName.InventoryArt, _backlights[i]);
	}

	private void RaiseOpenEvent()
	{
		if (null != onOpen)
			onOpen(this);
	}

	private void RaiseCloseEvent(bool used)
	{
		if (null != onClosed)
			onClosed(this, used);
	}
}
