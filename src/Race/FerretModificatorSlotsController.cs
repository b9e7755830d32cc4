/*
 * Manages the ferret's single modificator slot in the race UI. On init it instantiates a UI
 * controller for each prefab whose modificator the main controller provides, wires the slot's
 * backlight into the race main input zone and listens for slot expiry. Next asks the generator for
 * a modificator name and, if a UI controller exists for it, puts it in the slot and marks the
 * controller active. While active, the Modificator0 or Touch button presses the backlight. Expiry
 * spends one of that modificator from the stash and clears the active flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DALRITRO;

namespace Race
{
	public class FerretModificatorSlotsController : BaseModificatorSlotsController<FerretModificatorSlot, FerretModificatorSlotsController>
	{
		/// <summary>
		/// Exposes the single slot as a one-element sequence for the base class's slots property.
		/// </summary>
		public class SlotEnumerable : IEnumerable<BaseModificatorSlot>
		{
			public SlotEnumerable(FerretModificatorSlotsController owner)
			{
				_owner = owner;
			}

			public IEnumerator<BaseModificatorSlot> GetEnumerator()
			{
				yield return _owner._slot;
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			private FerretModificatorSlotsController _owner;
		}

		public override IEnumerable<BaseModificatorSlot> slots
		{
			get { return _slotEnumerable; }
		}

		public bool isActive
		{
			get { return _isActive; }
		}

		protected FerretModificatorSlotsController()
		{
			_slotEnumerable = new SlotEnumerable(this);
		}

		// MonoBehaviour methods
		protected override void OnDestroy()
		{
			// Detaches the expiry and input handlers. ClearSlot and RemoveInputHandler each skip
			// their work when the slot or zone was never set.
			base.OnDestroy();
			ClearSlot();
			Unregister();
		}

		public void Register()
		{
			base.Register();
			AddInputHandler();
		}

		public void Unregister()
		{
			base.Unregister();
			RemoveInputHandler();
		}

		public void Refuse()
		{
			// The current controller's name goes back to the generator before the slot drops it,
			// so _slot.controller must be non-null here.
			_generator.Refuse(_slot.controller.name);
			_slot.RefuseController();
			_slot.Unacquire();
		}

		public void StartBlinking(bool isIndependentUpdate)
		{
			_slot.StartBlinking(isIndependentUpdate);
		}

		public void StopBlinking()
		{
			_slot.StopBlinking();
		}

		public bool Next()
		{
			if (_generator.canGenerate)
			{
				ModificatorName name = _generator.Generate();
				BaseUIModificatorController controller;

				// A name with no instantiated UI controller, because its modificator was absent at
				// init, returns false without touching the slot, even though the generator already
				// produced it.
				if (_uiControllers.TryGetValue(name, out controller))
				{
					_slot.Acquire(controller);

					if (_isBlocked)
					{
						// While blocking is on, the slot stays usable only if it is the blocking
						// slot.
						_slot.isBlocked = _slot != _blockingSlot;
					}

					_isActive = true;
					return true;
				}
			}

			return false;
		}

		protected override void InitInternal()
		{
			base.InitInternal();
			InitUIControllers();
			InitInput();
			InitSlot();
		}

		protected override void BlockInternal()
		{
			if (_slot != _blockingSlot)
			{
				_slot.isBlocked = true;
			}
		}

		protected override void UnblockInternal()
		{
			_slot.isBlocked = false;
		}

		protected override void LockSlots()
		{
			_slot.backlight.Lock();
		}

		/// <summary>
		/// The backlight is unlocked only when the slot holds a controller, so an empty slot stays
		/// locked.
		/// </summary>
		protected override void UnlockSlots()
		{
			if (null != _slot.controller)
			{
				_slot.backlight.Unlock();
			}
		}

		private void ClearSlot()
		{
			if (null != _slot)
			{
				_slot.onExpire -= OnSlotExpire;
			}
		}

		private void InputHandler(InputPlayer player)
		{
			if (player.GetButtonDown(InputButton.Modificator0) || player.GetButtonDown(InputButton.Touch))
			{
				// Presses register only while a modificator sits in the slot.
				if (_isActive)
				{
					_slot.backlight.Press();
				}
			}
		}

		private void AddInputHandler()
		{
			_inputZone.AddHandler(new RaceMainZone.NonBlockingInputHandler(InputHandler));
		}

		private void RemoveInputHandler()
		{
			if (null != _inputZone)
			{
				// Removal relies on a fresh delegate for the same method and instance comparing
				// equal to the one added in AddInputHandler.
				_inputZone.RemoveHandler(new RaceMainZone.NonBlockingInputHandler(InputHandler));
			}
		}
		
		private void InitUIControllers()
		{
			Transform containerTransform = transform;
			BaseUIModificatorController[] prefabControllers = _container.array;

			// Keyed by prefab name. A duplicate name in the container would make Dictionary.Add
			// throw.
			_uiControllers = new Dictionary<ModificatorName, BaseUIModificatorController>(prefabControllers.Length, Comparers.ModificatorNameComparer);

			foreach (BaseUIModificatorController prefabController in prefabControllers)
			{
				BaseModificator modificator = _controller.GetModificator(prefabController.name);

				// Prefabs whose modificator the controller lacks are skipped, so Next can never
				// place them.
				if (null != modificator)
				{
					BaseUIModificatorController controllerInstance = GameObject.Instantiate<BaseUIModificatorController>(prefabController, containerTransform);
					controllerInstance.Init(modificator);
					controllerInstance.OnPush();
					_uiControllers.Add(prefabController.name, controllerInstance);
				}
			}
		}

		private void InitInput()
		{
			UIBacklightButton buttonBacklight = _slot.backlight;
			// The race manager's main zone must exist when InitInternal runs. The same zone later
			// receives the input handler and expiry highlighting.
			_inputZone = DALRITRO.Utilities.UnitySemiSingleton<BaseRaceManager>.I.raceZoneManager.mainZone;
			_inputZone.AddBacklight(buttonBacklight);
			buttonBacklight.SetTipActive();
			buttonBacklight.EnableTip();
		}

		private void InitSlot()
		{
			_slot.Init(this);
			_slot.onExpire += OnSlotExpire;
		}

		private void OnSlotExpire(ModificatorName name)
		{
			// Spends one unit of the expired modificator from the stash, then re-highlights the
			// inventory slot backlight.
			_stash.UseModificator(name, 1);
			_isActive = false;
			_inputZone.CheckAndHighlightInventorySlotBacklight();
		}

		[SerializeField]
		private FerretModificatorSlot _slot;
		Dictionary<ModificatorName, BaseUIModificatorController> _uiControllers;
		SlotEnumerable _slotEnumerable;
		private RaceMainZone _inputZone;
		private bool _isActive;
	}
}
