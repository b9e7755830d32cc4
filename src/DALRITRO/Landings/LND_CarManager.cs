/*
 * Spawns the car prefab that matches CarManager's current car name and runs a small state machine
 * over it: pulled, broken, being repaired, working and repaired. Pull-end events from
 * LND_ChuManager, hits from the repair box and kicks move the car between states. Each move drives
 * the car controller and may raise the static onBroken, onRepair or onGoodToGo events. Init must
 * run first: the car and the event subscriptions exist only after a spawn succeeds. On destroy the
 * state is stored as a repaired flag in the active save slot, and the parameterless Init reads
 * that flag back.
 */
using System;
using BitStrap;
using DALRITRO.Utilities;
using SC.Workaround;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_CarManager : MonoBehaviour
	{
		/// <summary>
		/// A working or repaired car breaks on this many kicks; the counter goes back to zero when
		/// it breaks.
		/// </summary>
		private const int kBreakKickCount = 3;

		/// <summary>
		/// Raised when the car becomes broken: at the end of a regular pull, on a repair-box hit
		/// during a pull, or after enough kicks.
		/// </summary>
		public static event Action onBroken;

		/// <summary>
		/// Raised when the repair box is hit while the car is broken.
		/// </summary>
		public static event Action onRepair;

		/// <summary>
		/// Raised when the repair box is hit while the car is working or repaired.
		/// </summary>
		public static event Action onGoodToGo;

		[SerializeField]
		private SimpleAchievement _breakCarAch;

		[SerializeField]
		private Camera _camera;

		public Camera cam
		{
			get { return _camera; }
		}

		[Header("Car transforms")]
		[SerializeField]
		private Transform _chuParent;

		[SerializeField]
		private Transform _repairBoxParent;

		[Header("Spirit transforms")]
		[SerializeField]
		private Transform _spiritParent;
		public Transform spiritParent
		{
			get { return _spiritParent; }
		}

		[SerializeField]
		private Transform _spiritStartPoint;
		public Transform spiritStartPoint
		{
			get { return _spiritStartPoint; }
		}

		[SerializeField]
		private Transform _spiritEndPoint;
		public Transform spiritEndPoint
		{
			get { return _spiritEndPoint; }
		}

		[SerializeField]
		private LND_CarContainer _container;

		/// <summary>
		/// Counts only while working or repaired, and is reset only when the kicks break the car.
		/// </summary>
		private int _kickCount;

		private bool _isInited;

		/// <summary>
		/// Set when an arrival pull ends and the car is reparented with its world position kept.
		/// The next repair then snaps the car to the repair box origin, once.
		/// </summary>
		private bool _mustResetLocalPositionOnRepair;

		/// <summary>
		/// Written only by SetState. IsBeingRepaired is never stored, because SetState records it
		/// as IsWorking.
		/// </summary>
		private LND_CarState _state;
		private LND_CarController _car;

		/// <summary>
		/// Saving on destroy lets the next Init restore the car as repaired or broken.
		/// </summary>
		protected void OnDestroy()
		{
			Unsubscribe();
			SaveState();
		}
		
		public void Init()
		{
			// A saved repaired flag starts the car as IsRepaired; otherwise it starts as IsBroken.
			var isRepaired = SaveManager.I.activeSlot.isCarRepaired;
			Init(isRepaired ? LND_CarState.IsRepaired : LND_CarState.IsBroken);
		}

		public void Init(LND_CarState state)
		{
			// The flag is set before spawning, so later calls do not retry a spawn that failed.
			if(_isInited)
			{
				return;
			}

			_isInited = true;

			var name = CarManager.I.carName;
			// The ghost car always goes under the repair box. Other cars go under the chu parent
			// only when they start in IsBeingPulled.
			var parent = GetParent(name, state);
			// With no prefab in the container for this name, _car stays null and no handlers are
			// subscribed.
			if(Spawn(name, parent))
			{
				// The car is initialised before SetState because the state calls drive it; the
				// ghost car creates its spirit in Init.
				_car.Init(this);
				SetState(state);

				Subscribe();
				InitInternal();
			}
		}

		protected virtual void InitInternal()
		{
		}

		private bool Spawn(CarName name, Transform parent)
		{
			LND_CarController prefab = null;
			if(!_container.TryGet(name, out prefab))
			{
				return false;
			}

			// The spawned car is placed at the parent's local origin. The sorting group under the
			// parent is rebound so it includes the new renderers.
			_car = Instantiate(prefab, parent);
			_car.root.ResetLocal();
			SortingGroupUtility.Rebind(parent);

			return true;
		}

		private Transform GetParent(CarName name, LND_CarState state)
		{
			if(CarName.Ghost == name)
			{
				return _repairBoxParent;
			}

			switch(state)
			{
				default:
					return _repairBoxParent;

				case LND_CarState.IsBeingPulled:
					return _chuParent;
			}
		}

		private void SetParent(Transform parent, bool worldPositionStays = false)
		{
			// IsChildOf also matches deeper descendants, so a car already anywhere under the
			// parent is left where it is.
			if(!_car.root.IsChildOf(parent))
			{
				_car.root.SetParent(parent, worldPositionStays);
			}
		}
		
		private void ResetLocalPositionIfNeeded()
		{ 
			if(_mustResetLocalPositionOnRepair)
			{
				_mustResetLocalPositionOnRepair = false;
				_car.root.ResetLocal();
			}
		}

		/// <summary>
		/// Each state calls one car method. IsBeingRepaired is recorded as IsWorking, and any
		/// unlisted value falls through to IsWorking.
		/// </summary>
		public void SetState(LND_CarState state)
		{
			switch(state)
			{
				case LND_CarState.IsBeingPulled:
					_state = LND_CarState.IsBeingPulled;
					_car.Pull();
					break;
				
				case LND_CarState.IsBroken:
					_state = LND_CarState.IsBroken;
					_car.Break();
					break;

				case LND_CarState.IsBeingRepaired:
					_state = LND_CarState.IsWorking;
					_car.Repair();
					// Runs after Repair and acts only once after an arrival pull.
					ResetLocalPositionIfNeeded();
					break;

				case LND_CarState.IsRepaired:
					_state = LND_CarState.IsRepaired;
					// IsRepaired and IsWorking both call Work and differ only in the flag passed.
					_car.Work(false);
					break;

				default:
				case LND_CarState.IsWorking:
					_state = LND_CarState.IsWorking;
					_car.Work(true);
					break;
			}
		}

		public void EnableCar()
		{
			// Each call adds the handlers again with +=, and a C# event calls a handler once for
			// each time it was added.
			Subscribe();
			if(null != _car)
			{
				_car.Enable();
			}
		}

		public void DisableCar()
		{
			Unsubscribe();
			if(null != _car)
			{
				_car.Disable();
			}
		}

		[Button(ExecutionMode.Runtime)]
		public void Horn()
		{
			if(null != _car)
			{
				_car.Horn();
			}
		}

		private void SaveState()
		{
			// Pulled and broken save false; being repaired, working and repaired save true. The
			// SaveManager check skips the write when that manager is already gone during teardown.
			switch(_state)
			{
				case LND_CarState.IsBeingPulled:
				case LND_CarState.IsBroken:
					if(!SaveManager.isDestroyed)
					{
						SaveManager.I.activeSlot.isCarRepaired = false;
					}
					break;

				case LND_CarState.IsBeingRepaired:
				case LND_CarState.IsWorking:
				case LND_CarState.IsRepaired:
					if(!SaveManager.isDestroyed)
					{
						SaveManager.I.activeSlot.isCarRepaired = true;
					}
					break;
			}
		}

		private void OnArrivalCarPullEnd()
		{
			// The world position is kept so the car stays where the pull left it. The local reset
			// is deferred to the next repair.
			_mustResetLocalPositionOnRepair = true;
			SetParent(_repairBoxParent, true);
		}

		private void OnRegularCarPullEnd(bool interrapted)
		{
			// Pull ends are ignored unless a pull is running, for example after the repair box has
			// already broken the car.
			if(LND_CarState.IsBeingPulled != _state)
			{
				return;
			}

			if(interrapted)
			{
				_car.StopPull();
			}
			
			SetParent(_repairBoxParent);
			SetState(LND_CarState.IsBroken);
			onBroken.InvokeSafe();
		}
		
		/// <summary>
		/// The ghost spirit calls this on arrival; it counts as a pull that ended without
		/// interruption.
		/// </summary>
		public void OnSpiritReachedRepairBox()
		{
			OnRegularCarPullEnd(false);
		}

		public void OnCarKicked()
		{
			switch(_state)
			{
				case LND_CarState.IsWorking:
				case LND_CarState.IsRepaired:
					// Example: the first and second kicks only raise the count to 1 and 2. The
					// third reaches 3, resets the count, triggers the achievement, breaks the car
					// and raises onBroken.
					if(++_kickCount >= kBreakKickCount)
					{
						_kickCount = 0;
						_breakCarAch.Trigger();
						SetState(LND_CarState.IsBroken);
						onBroken.InvokeSafe();
					}
					break;
			}
		}

		protected virtual void OnRepairBoxTriggered()
		{
			switch(_state)
			{
				// IsBeingRepaired is left out, so the box does nothing for a car that is not in
				// a working state.
				default:
					break;

				// A hit during a pull cuts the pull short and breaks the car in place under the
				// repair box.
				case LND_CarState.IsBeingPulled:
					_car.StopPull();
					SetParent(_repairBoxParent);
					SetState(LND_CarState.IsBroken);
					onBroken.InvokeSafe();
					break;

				case LND_CarState.IsBroken:
					SetParent(_repairBoxParent);
					SetState(LND_CarState.IsBeingRepaired);
					onRepair.InvokeSafe();
					break;

				case LND_CarState.IsRepaired:
				case LND_CarState.IsWorking:
					onGoodToGo.InvokeSafe();
					break;
			}
		}

		private void OnCoopModeChanged(CoopMode mode)
		{
			if(null == _car)
			{
				return;
			}

			// The side car is shown only in Coop mode; every other mode hides it.
			if(mode == CoopMode.Off || mode != CoopMode.Coop)
			{
				_car.SetSideCarActive(false);
			}
			else
			{
				_car.SetSideCarActive(true);
			}
		}

		private void Subscribe()
		{
			LND_ChuManager.onArrivalPullEnd += OnArrivalCarPullEnd;
			LND_ChuManager.onRegularPullEnd += OnRegularCarPullEnd;
			LND_BaseRepairBox.onTrigger += OnRepairBoxTriggered;
			// CoopManager.I is read directly here; Unsubscribe checks isDestroyed first because it
			// also runs from OnDestroy during teardown.
			CoopManager.I.onModeChanged += OnCoopModeChanged;
		}

		private void Unsubscribe()
		{
			LND_ChuManager.onArrivalPullEnd -= OnArrivalCarPullEnd;
			LND_ChuManager.onRegularPullEnd -= OnRegularCarPullEnd;
			LND_BaseRepairBox.onTrigger -= OnRepairBoxTriggered;
			
			if(!CoopManager.isDestroyed)
			{
				CoopManager.I.onModeChanged -= OnCoopModeChanged;
			}
		}
	}
}
