/*
 * Base UI view that plays one notification at a time. It picks the icon by the notification's
 * concrete type, slides a frame into view, holds it, and slides it back. It then reports readiness
 * through the callback the manager passed to OnSubscribe. Its tweens ignore time scale, so
 * notifications still play while the game is paused.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseNotificationReceiver : MonoBehaviour
{
	protected const float kSlideDuration = 0.25f;
	/// <summary>
	/// Gap after the slide-out before ready is signalled: 0.25 + 0.07 = 0.32 seconds.
	/// </summary>
	protected const float kNextDelay = kSlideDuration + 0.07f;

	[SerializeField]
	protected CanvasGroup _canvasGroup;
	[SerializeField]
	protected RectTransform _frame;
	[SerializeField]
	protected Localization.LocalizableAdvanced _localizable;
	[SerializeField]
	protected Image _icon;
	[SerializeField]
	protected SimpleNotificationContainer _simpleContainer;
	[SerializeField]
	protected AchievementNotificationContainer _achivementContainer;

	protected float _initialYPos;
	protected Tween _tween;
	protected Action<BaseNotificationReceiver> _onReady;
	private Dictionary<Type, Shower> _showers;

	protected BaseNotificationReceiver()
	{
		// Maps an exact runtime type to its typed Show overload, so subclasses of these types have
		// no entry and make Show throw.
		_showers = new Dictionary<Type, Shower>()
		{
			{ typeof(SimpleNotification), n => Show((SimpleNotification)n) },
			{ typeof(AchievementNotification), n => Show((AchievementNotification)n) }
		};
	}

	protected virtual void Awake()
	{
		// The resting Y is captured once, and the frame returns to it after every notification.
		_initialYPos = _frame.anchoredPosition.y;
	}

	protected virtual void OnDestroy()
	{
		_tween.KillSafe();
	}

	public void OnSubscribe(Action<BaseNotificationReceiver> onReady)
	{
		_onReady = onReady;
	}

	public virtual void Show(BaseNotification notification)
	{
		Shower shower = null;
		var type = notification.GetType();
		_showers.TryGetValue(type, out shower);
		if (shower != null)
		{
			shower(notification);
		}
		else
		{
			throw new NotImplementedException(type.ToString());
		}
	}

	protected virtual void Show(SimpleNotification notification)
	{
		ShowInternal(notification);
		_icon.sprite = _simpleContainer[notification.type];
	}

	protected virtual void Show(AchievementNotification notification)
	{
		ShowInternal(notification);
		_icon.sprite = _achivementContainer[notification.name];
	}

	private void ShowInternal(BaseNotification notification)
	{
		_localizable.Refresh(notification.data);
		// The layout is rebuilt now so that sizeDelta already reflects the freshly localized text
		// before the offset is computed.
		LayoutRebuilder.ForceRebuildLayoutImmediate(_frame);
		var height = _frame.sizeDelta.y * _frame.localScale.y;
		// Shifts the frame by its scaled height times (pivot - 1): with a resting Y of 0, a height
		// of 80 and a pivot of 0.5, the target is -40.
		float yOffset = _initialYPos + height * (_frame.pivot.y - 1f);
		_canvasGroup.alpha = 1f;
		// SetUpdate(true) makes the sequence ignore Time.timeScale; the ready callback fires only
		// after the slide-in, the hold, the slide-out and the extra delay.
		_tween = DOTween.Sequence().SetUpdate(true)
			.Append(_frame.DOAnchorPosY(yOffset, kSlideDuration))
			.AppendInterval(notification.duration)
			.Append(_frame.DOAnchorPosY(_initialYPos, kSlideDuration))
			.AppendCallback(() => _canvasGroup.alpha = 0f)
			.AppendInterval(kNextDelay)
			.AppendCallback(() => _onReady.InvokeSafe(this));
	}

	private delegate void Shower(BaseNotification notification);
}
