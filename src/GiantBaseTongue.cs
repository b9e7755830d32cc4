/*
 * Shared base for the boss tongue attacks. Init caches this object's GameObject and Transform, the
 * release callback, and the race manager's vehicle. It then gives OnVehicleHit to the damager, so
 * a contact clears _hasMissed. Subclasses set _isInProgress and _hasMissed when an attack starts
 * and clear _isInProgress when it ends. The Wait instruction reads that flag, so a coroutine can
 * yield it to pause until the current attack finishes.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;



public abstract class GiantBaseTongue : MonoBehaviour {



    public enum Type { Pierce, Spank, Crawl, };



    public class Wait : CustomYieldInstruction {

        private GiantBaseTongue _owner;



        public Wait(GiantBaseTongue owner) {
            _owner = owner;
        }



        /// <summary>
        /// Unity polls this each frame while a coroutine yields the instruction. The wait ends on
        /// the first check where the owner's _isInProgress is false.
        /// </summary>
        public override bool keepWaiting { get { return _owner._isInProgress; } }
    }



    #region Fields



    [SerializeField] protected GiantTongueDamager _damager;  // critical for the tongue, this is what damages vehicle

    protected GameObject            _gameObject;
    protected Transform             _transform;

    protected Action                _onRelease; // called at event when pierce finished attack

    protected BaseVehicleController _vehicle;
    protected Transform             _vehicleTransform;

    protected Wait                  _wait;

    protected bool                  _isInProgress;
    protected bool                  _hasMissed;     // missed if damage wasn't caused

    #endregion



    #region Properties



    public Wait         wait            { get { return _wait; } }
    public bool         hasMissed       { get { return _hasMissed; } }



    #endregion



    protected GiantBaseTongue() {
        // The instruction is built once in the constructor, so the wait property hands out the
        // same object for every attack.
        _wait = new Wait(this);
    }



    #region API



    public virtual void Init(Action onRelease) {
        _gameObject         = gameObject;
        _transform          = transform;
        _onRelease          = onRelease;
        _vehicle            = BaseRaceManager.I.vehicle;
        _vehicleTransform   = _vehicle.transform;

        // Init must run before any attack. The damager's own Init leaves its collider off until a
        // subclass sets state to true.
        _damager.Init(OnVehicleHit);
    }



    public abstract void Cancel();



    #endregion



    #region Private Methods



    /// <summary>
    /// Subclasses set _hasMissed to true when an attack starts. A hit reported here marks the
    /// attack as landed.
    /// </summary>
    private void OnVehicleHit() { // called by damager
        _hasMissed = false;
    }



    #endregion
}
