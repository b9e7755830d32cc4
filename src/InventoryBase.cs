/*
 * Shared base for inventory semi-singletons, where T is the concrete subclass. Init stores the
 * zone manager and wires the bag button to Open and every close-body button to Close with its
 * default openBag of true, so these buttons respond only after Init. Subclasses drive the body and
 * bag animators through SetAnimatorState.
 */
using BitStrap;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Events;

public abstract class InventoryBase<T> : UnitySemiSingleton<T> where T : InventoryBase<T>
{
	protected enum AnimatorState
	{
		OpenBody, CloseBody,
		OpenBodyInstant, CloseBodyInstant,
		OpenBag, CloseBag,
		OpenBagInstant, CloseBagInstant
	}

	[Header("InventoryBase")]
	
	[SerializeField]
	protected Animator _inventoryAnimator;
	[SerializeField]
	protected Animator _bagAnimator;
	[SerializeField]
	protected UIBacklightButton _bagBacklight;
	[SerializeField]
	protected UIBacklightButton[] _closeBodyBacklights;

	/// <summary>
	/// Both animators receive these same four triggers, which are hashed once here rather than on
	/// every call.
	/// </summary>
	private static readonly int kOpenTriggerHash = Animator.StringToHash( "Open" );
	private static readonly int kCloseTriggerHash = Animator.StringToHash( "Close" );
	private static readonly int kOpenIdleTriggerHash = Animator.StringToHash( "OpenIdle" );
	private static readonly int kCloseIdleTriggerHash = Animator.StringToHash( "CloseIdle" );

	protected InputZoneManager _zoneManager;
	
	public abstract bool Open();
	public abstract bool Close(bool openBag = true);

	public InputZoneManager zoneManager
	{
		get { return _zoneManager; }
	}

	public virtual void Init(InputZoneManager zoneManager)
	{
		this._zoneManager = zoneManager;
		SetBagButtonListener();
		SetCloseBodyButtonListeners();
	}

	private void SetBagButtonListener()
	{
		this._bagBacklight.button.SetExclusiveListener(OnOpenButtonPress);
	}

	private void SetCloseBodyButtonListeners()
	{
		for (int i = 0, count = _closeBodyBacklights.Length; i < count; i++)
		{
			UIBacklightButton backlightButton = _closeBodyBacklights[i];
			backlightButton.button.SetExclusiveListener(OnCloseButtonPress);
		}
	}

	/// <summary>
	/// Locking applies only to the bag backlight, whose button calls Open. The close-body buttons
	/// are unaffected.
	/// </summary>
	public void Lock()
	{
		_bagBacklight.Lock();
	}

	public void Unlock()
	{
		_bagBacklight.Unlock();
	}

	/// <summary>
	/// Body states go to the inventory animator and bag states go to the bag animator. The Instant
	/// variants fire OpenIdle or CloseIdle in place of Open or Close; for example, CloseBagInstant
	/// sets CloseIdle on the bag animator.
	/// </summary>
	protected void SetAnimatorState(AnimatorState state)
	{
		switch (state)
		{
			case AnimatorState.OpenBody:
				this._inventoryAnimator.SetTrigger(kOpenTriggerHash);
				break;

			case AnimatorState.CloseBody:
				this._inventoryAnimator.SetTrigger(kCloseTriggerHash);
				break;

			case AnimatorState.OpenBodyInstant:
				this._inventoryAnimator.SetTrigger(kOpenIdleTriggerHash);
				break;

			case AnimatorState.CloseBodyInstant:
				this._inventoryAnimator.SetTrigger(kCloseIdleTriggerHash);
				break;

			case AnimatorState.OpenBag:
				this._bagAnimator.SetTrigger(kOpenTriggerHash);
				break;

			case AnimatorState.CloseBag:
				this._bagAnimator.SetTrigger(kCloseTriggerHash);
				break;

			case AnimatorState.OpenBagInstant:
				this._bagAnimator.SetTrigger(kOpenIdleTriggerHash);
				break;

			case AnimatorState.CloseBagInstant:
				this._bagAnimator.SetTrigger(kCloseIdleTriggerHash);
				break;
		}
	}

	/// <summary>
	/// The bool returned by Open, and by Close below, is discarded by these button handlers.
	/// </summary>
	private void OnOpenButtonPress()
	{
		Open();
	}

	private void OnCloseButtonPress()
	{
		Close();
	}
}
