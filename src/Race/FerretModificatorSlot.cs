/*
 * A slot in the ferret's modificator UI that holds a BaseUIModificatorController. Acquire binds a
 * controller, hides the backlight and the controller's active frame, and selects the slot. Use
 * refuses when there is no controller, when the owner is locked, or when the vehicle is not Normal
 * or Crashed_Alive. Otherwise it shakes the blocking slot, uses and releases the controller, or
 * shakes itself. Release unacquires the controller and raises onExpire with its name.
 */
using System;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
    public class FerretModificatorSlot : BaseModificatorSlot<FerretModificatorSlotsController, FerretModificatorSlot>
    {
        // Properties

        public event Action<ModificatorName> onExpire;

        private bool isModificatorUsable
        {
            get
            {
                // The modificator can be used only while the owner's vehicle is Normal or
                // Crashed_Alive.
                switch (_owner.controller.vehicle.state)
                {
                    case VehicleState.Normal:
                    case VehicleState.Crashed_Alive:
                        return true;
                }  
                return false; 
            }
        }

        // BaseModificatorSlot Functions

        public void Acquire(BaseUIModificatorController controller)
        {
            _backlight.Hide();
            
            _controller = controller;
            _controller.Acquire(this);
            _controller.HideActiveFrame(); 

            Select();
        }

        // Monobehaviour & IModificatorSlot Functions

        public void Unacquire()
        {
            FinishTweens();
            UnacquireController();
        }

        public override void Release()
        {
            // The name is read first because UnacquireController sets _controller to null.
            ModificatorName controllerName = _controller.name;
            Unacquire();
            onExpire.InvokeSafe(controllerName);
        }

        protected override Tween ShakeInternal()
        {
            // A DOTween punch of 1.5 units to the left over 0.5 s with vibrato 8 and elasticity 1,
            // without snapping.
            return _controller.rectTransform.DOPunchAnchorPos(new Vector3(-1.5f, 0f, 0f), .5f, 8, 1f, false);
        }

        // Internal

        protected override void Use()
        {
            if (null == _controller)
            {
                return;
            }

            // The owning slot controller's lock, which FerretBackpack keeps on while the backpack
            // is closed.
            if (_owner.isLocked)
            {
                return;
            }

            if (!isModificatorUsable)
            {
                return; 
            }

            if (_isBlocked)
            {
                BaseModificatorSlot blockingSlot = _owner.blockingSlot;

                // A blocked slot shakes its blocker instead, if there is one.
                if (blockingSlot)
                {
                    blockingSlot.Shake();
                }
            }
            else if (_controller.isAvailable)
            {
                // The slot is released only when the controller reports a successful use.
                if (_controller.Use())
                {
                    Release();
                }

                // Called after every attempt on an available controller, whether or not the use
                // succeeded.
                UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I.TryToggleCoopPlayer();
            }
            else
            {
                Shake();
            }
        }

        private void UnacquireController()
        {
            _controller.StopBlinking();
            _controller.Unacquire();
            // Cleared last, so Use returns early until a new controller is acquired.
            _controller = null;
        }
    }
}
