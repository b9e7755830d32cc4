/*
 * Base for MonoBehaviours that manage a group of modificator slots under a master controller. The
 * master drives them through the explicit interface methods, which store the stash, generator and
 * controller and set the blocked state before calling the abstract hooks that subclasses supply.
 * Register and Unregister attach the instance to the master taken from the BaseRaceManager
 * semi-singleton.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseModificatorSlotsController : MonoBehaviour, IMasterDependentModificatorSlotsController {
	[SerializeField] protected UIModificatorControllerContainer _container;
	protected MasterModificatorSlotsController _master;
	protected InputZoneManager _zoneManager;
	protected AModificatorStash _stash;
	protected AModificatorGenerator _generator;
	protected ModificatorController _controller;
	protected BaseModificatorSlot _blockingSlot;
	protected bool _isLocked;
	protected bool _isBlocked;
	protected bool _isInited;

	protected abstract void LockSlots();
	protected abstract void UnlockSlots();
	protected abstract void BlockInternal();
	protected abstract void UnblockInternal();

	public abstract IEnumerable<BaseModificatorSlot> slots { get; }

	/// <summary>
	/// Only a real change calls LockSlots or UnlockSlots, so setting the same value twice does
	/// nothing.
	/// </summary>
	public bool isLocked {
		get { return _isLocked; }
		set {
			if (value != _isLocked) {
				_isLocked = value;
				if (_isLocked) {
					LockSlots();
				}
				else {
					UnlockSlots();
				}
			}
		}
	}

	public MasterModificatorSlotsController master { get { return _master; } }
	public ModificatorController controller { get { return _controller; } }
	public BaseModificatorSlot blockingSlot { get { return _blockingSlot; } }

	protected virtual void OnDestroy() {
	}

	void IMasterDependentModificatorSlotsController.Init(AModificatorStash stash, AModificatorGenerator generator, ModificatorController controller) {
		_stash = stash;
		_generator = generator;
		_controller = controller;

		// Stash, generator and controller are replaced on every call, but InitInternal runs only
		// on the first one.
		if (!_isInited) {
			_isInited = true;
			InitInternal();
		}
	}

	void IMasterDependentModificatorSlotsController.SetStashAndGenerator(AModificatorStash stash, AModificatorGenerator generator) {
		_stash = stash;
		_generator = generator;
	}

	/// <summary>
	/// The excepted slot is stored as blockingSlot before BlockInternal runs, so subclasses can
	/// read it there.
	/// </summary>
	void IMasterDependentModificatorSlotsController.BlockExcept(BaseModificatorSlot except) {
		_isBlocked = true;
		_blockingSlot = except;
		BlockInternal();
	}

	void IMasterDependentModificatorSlotsController.BlockAll() {
		_isBlocked = true;
		BlockInternal();
	}

	/// <summary>
	/// UnblockInternal runs while blockingSlot and the blocked flag still hold their blocked
	/// values; both are cleared only afterwards.
	/// </summary>
	void IMasterDependentModificatorSlotsController.UnblockAll() {
		UnblockInternal();
		_blockingSlot = null;
		_isBlocked = false;
	}

	/// <summary>
	/// Overrides that skip the base leave the component's enabled state and the cached zone manager
	/// untouched.
	/// </summary>
	protected virtual void InitInternal() {
		enabled = true;
		CaptureZoneManager();
	}

	protected void Register() {
		_master = UnitySemiSingleton<BaseRaceManager>.I.masterSlotsController;
		_master.Register(this);
	}

	/// <summary>
	/// Does nothing when no master is held, and clearing _master makes a repeated call a no-op.
	/// </summary>
	protected void Unregister() {
		if (_master != null) {
			_master.Unregister(this);
			_master = null;
		}
	}

	private void CaptureZoneManager() {
		_zoneManager = UnitySemiSingleton<BaseRaceManager>.I.zoneManager;
	}
}

/// <summary>
/// Adds only type constraints: S is the slot type and C is the concrete controller type itself.
/// </summary>
public abstract class BaseModificatorSlotsController<S, C> : BaseModificatorSlotsController
	where S : BaseModificatorSlot
	where C : BaseModificatorSlotsController<S, C> {}
