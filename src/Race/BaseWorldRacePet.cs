/*
 * Base for pets that react to the race vehicle. InitInternal caches the transform, and
 * CaptureVehicle takes the vehicle from BaseRaceManager. SubscribeVehicle and UnsubscribeVehicle
 * route its state changes to the abstract handler.
 */
using UnityEngine;

namespace Race {
    public abstract class BaseWorldRacePet : BaseRacePet {
        protected BaseVehicleController _vehicle;
        protected Transform _vehicleTransform;
        protected Transform _transform;

        protected bool isVehicleFine {
            get { return _vehicle.state == VehicleState.Normal; }
        }

        protected override void InitInternal(RacePetController petController) {
            _transform = transform;
        }

        /// <summary>
        /// Must run before SubscribeVehicle or isVehicleFine, both of which dereference _vehicle.
        /// </summary>
        protected void CaptureVehicle() {
            _vehicle = BaseRaceManager.I.vehicle;
            _vehicleTransform = _vehicle.transform;
        }

        protected virtual void SubscribeVehicle() {
            _vehicle.onStateChanged += OnVehicleStateChanged;
        }

        protected virtual void UnsubscribeVehicle() {
            // The null check lets this run even when no vehicle was captured.
            if (_vehicle != null) {
                _vehicle.onStateChanged -= OnVehicleStateChanged;
            }
        }

        protected abstract void OnVehicleStateChanged(VehicleState state);
    }
}
