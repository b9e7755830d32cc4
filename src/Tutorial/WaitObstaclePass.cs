/*
 * Yield instructions that wait for an obstacle pass reported through the static
 * UsualObstaclePassInformer.onPass event. The base subscribes in its constructor and unsubscribes
 * in Dispose, while subclasses decide in OnPass when the wait ends. WaitObstaclePassAnyway, when
 * given a vehicle, also ends on certain vehicle states and leaves state null, so callers can tell
 * those endings from a reported pass.
 */
using UnityEngine;
using System;


namespace Tutorial
{
    public abstract class BaseWaitObstaclePass : CustomYieldInstruction, IDisposable
    {
        protected bool _isPassed;
        
        
        public BaseWaitObstaclePass()
        {
            UsualObstaclePassInformer.onPass += OnPass;
        }
        
        public virtual void Dispose()
        {
            UsualObstaclePassInformer.onPass -= OnPass;
        }

        protected abstract void OnPass(BaseUsualObstacle obstacle);

        public override bool keepWaiting { get { return false == _isPassed; } }
    }
    
    public class WaitObstaclePassAnyway : BaseWaitObstaclePass
    {
        private BaseVehicleController           _vehicle;
        private UsualObstaclePassState?         _state;


        /// <summary>
        /// True only when a pass was reported with Success; an ending caused by a vehicle state
        /// leaves _state null and gives false.
        /// </summary>
        public bool                             isSuccess
        {
            get
            {
                return _state.HasValue && 
                       _state == UsualObstaclePassState.Success;
            }
        }
        public UsualObstaclePassState?          state           { get { return _state; } }


        public WaitObstaclePassAnyway(BaseVehicleController vehicle = null)
        {
            _vehicle = vehicle;
            
            if (_vehicle != null)
            {
                _vehicle.onStateChanged += OnVehicleStateChanged;
            }
        }


        /// <summary>
        /// Calls the base first to leave the pass event, then leaves the vehicle event if one was
        /// subscribed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            
            if (_vehicle != null)
            {
                _vehicle.onStateChanged -= OnVehicleStateChanged;
            }
        }

        /// <summary>
        /// Any pass event ends the wait, whichever obstacle raised it.
        /// </summary>
        protected override void OnPass(BaseUsualObstacle obstacle)
        {
            _isPassed = true;
            _state   = obstacle.passState;
        }

        private void OnVehicleStateChanged(VehicleState state)
        {
            // Crashed, RolledBack, Stuck and Fallen end the wait; Crashed_Alive, AlmostStuck and
            // every other state return early. For example, AlmostStuck followed by Stuck ends the
            // wait on Stuck.
            switch (state)
            {
                case VehicleState.Crashed:
                {
                    break;
                }
                case VehicleState.Crashed_Alive:
                {
                    return;
                }
                case VehicleState.RolledBack:
                {
                    break;
                }
                case VehicleState.AlmostStuck:
                {
                    return;
                }
                case VehicleState.Stuck:
                {
                    break;
                }
                case VehicleState.Fallen:
                {
                    break;
                }
                default:
                {
                    return;
                }
            }
            // Clearing _state also overwrites a pass reported earlier, so isSuccess becomes false
            // after such a state.
            _isPassed = true;
            _state   = null;
        }
    }
}
