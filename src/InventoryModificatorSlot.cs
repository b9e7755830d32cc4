/*
 * One inventory slot that moves to an indexed point in its controller's layout, holds a
 * BaseUIModificatorController and uses it when activated. Setting index animates the slot to its
 * point. Acquire sets the index, takes the view and arranges for the backlight to unlock when that
 * move starts. Release drops the view and raises onExpire with the old index and name, and
 * MoveToBag animates the slot back to the zero point.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using DALRITRO.Utilities;
using UnityEngine;

public class InventoryModificatorSlot : BaseModificatorSlot<InventoryModificatorSlotsController, InventoryModificatorSlot> {
	private const float kMoveDuration = 0.5f;
	private const float kFastMoveDuration = 0.2f;
	private const float kMoveToBagDelay = 0.05f;
	private int _index;
	private bool _isUnlockRequired;
	private Tween _moveTween;

	public event Action<int, ModificatorName> onExpire;

	public int index {
		get { return _index; }
		set {
			_index = value;
			var targetPoint = _owner.points[_index];
			MoveToPoint(targetPoint);
		}
	}

	/// <summary>
	/// Modificators can be used only while the vehicle is running or has crashed but is still
	/// alive.
	/// </summary>
	private bool isModificatorUsable {
		get {
			var state = _owner.controller.vehicle.state;
			if (state == VehicleState.Running || state == VehicleState.Crashed_Alive) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Slots leave one after another, 0.05 s apart per index, and the return value is the time this
	/// slot arrives. For index 3 the delay is 0.15 s, so the method returns 0.35.
	/// </summary>
	public float MoveToBag() {
		FinishTweens();
		var zeroAnchoredPosition = DOTweenModuleUI.Utils.SwitchToRectTransform(_owner.zeroPoint, _rectTransform);
		var delay = kMoveToBagDelay * _index;
		_moveTween = _rectTransform.DOAnchorPos(zeroAnchoredPosition, kFastMoveDuration)
			.SetUpdate(_owner.isTimeIndependent).SetDelay(delay)
			.SetEase(Ease.InBack)
			.OnKill(() => _moveTween = null);
		return delay + kFastMoveDuration;
	}

	/// <summary>
	/// Setting the index starts the move tween. ScheduledUnlock then runs when that tween starts,
	/// after the flag below has been set.
	/// </summary>
	public void Acquire(int index, [NotNull] BaseUIModificatorController controller) {
		this.index = index;
		_backlight.Hide();
		_controller = controller;
		_controller.Acquire(this);
		_controller.HideActiveFrame();
		_isUnlockRequired = true;
	}

	public void UnacquireController() {
		_controller.StopBlinking();
		_controller.Unacquire();
		_controller = null;
		_backlight.Lock();
	}

	/// <summary>
	/// Index and name are read before Unacquire, which sets the index to -1 and drops the view.
	/// </summary>
	public override void Release() {
		var index = _index;
		var modificatorName = _controller.name;
		Unacquire();
		onExpire.InvokeSafe(index, modificatorName);
	}

	protected override void InitInternal() {
		base.InitInternal();
		_rectTransform.anchoredPosition = DOTweenModuleUI.Utils.SwitchToRectTransform(_owner.zeroPoint, _rectTransform);
	}

	protected override Tween ShakeInternal() {
		return _controller.rectTransform
			.DOPunchAnchorPos((Vector2) new Vector3(-1.5f, 0), kMoveDuration, 8)
			.SetUpdate(_owner.isTimeIndependent);
	}

	/// <summary>
	/// Nothing happens without a view, while the controller is locked, or when the vehicle state
	/// forbids use. A blocked slot shakes the blocking slot instead. Otherwise an available,
	/// selected modificator is used, the slot is released only if Use returns true, and the coop
	/// player toggle is tried either way.
	/// </summary>
	protected override void Use() {
		if (null == _controller) return;
		if (_owner.isLocked) return;
		if (!isModificatorUsable) return;
		if (_isBlocked) {
			var blockingSlot = _owner.blockingSlot;
			if (blockingSlot) {
				blockingSlot.Shake();
			}
		}
		else {
			if (_controller.isAvailable && _controller.isSelected) {
				if (_controller.Use()) {
					Release();
				}
				UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I.TryToggleCoopPlayer();
			}
			else {
				Shake();
			}
		}
	}

	protected override void FinishTweens() {
		base.FinishTweens();
		TweenUtility.KillSafe(_moveTween);
	}

	/// <summary>
	/// Tweens are killed first so that a running move cannot carry the slot away after it snaps
	/// back to the zero point.
	/// </summary>
	private void Unacquire() {
		FinishTweens();
		UnacquireController();
		_rectTransform.anchoredPosition = DOTweenModuleUI.Utils.SwitchToRectTransform(_owner.zeroPoint, _rectTransform);
		_index = -1;
	}

	private void MoveToPoint(RectTransform point) {
		var anchoredPosition = DOTweenModuleUI.Utils.SwitchToRectTransform(point, _rectTransform);
		TweenUtility.KillSafe(_moveTween);
		_moveTween = _rectTransform.DOAnchorPos(anchoredPosition, kMoveDuration)
			.OnStart(ScheduledUnlock)
			.OnKill(() => _moveTween = null)
			.SetUpdate(_owner.isTimeIndependent);
	}

	/// <summary>
	/// Runs at most once per Acquire, because the flag is cleared after the first unlock.
	/// </summary>
	private void ScheduledUnlock() {
		if (_isUnlockRequired) {
			_backlight.Unlock();
			_isUnlockRequired = false;
		}
	}
}
