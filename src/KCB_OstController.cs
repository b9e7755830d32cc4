/*
 * Plays a soundtrack AudioSource on Run. After Init subscribes to the vehicle's state changes, it
 * fades the track to silence over _ostFadeDuration when the vehicle crashes, wins or loses.
 */
using DG.Tweening;
using UnityEngine;



public class KCB_OstController : MonoBehaviour {



    #region Inspector Fields



    [SerializeField]        private AudioSource _ost;
    [SerializeField]        private float       _ostFadeDuration    = 1f;

    private BaseVehicleController _vehicle;

    #endregion



    #region API



    public void Init(BaseVehicleController vehicle) {
        _vehicle = vehicle;

        Subscribe();
    }



    public void Run() {
        _ost.Play();
    }

    private void Fade() {
        // A DOTween volume tween toward 0. Each matching state change starts a new one.
        _ost.DOFade(0f, _ostFadeDuration);
    }


    #endregion



    #region Private Methods



    private void OnVehicleStateChange(VehicleState state) {
        // While this component is disabled, state changes are ignored and no fade starts.
        if (!enabled) {
            return;
        }

        switch (state) {
            case VehicleState.Crashed:
            case VehicleState.Won:
            case VehicleState.Lost: {
                Fade();
                break;
            }
        }
    }



    private void Subscribe() {
        _vehicle.onStateChanged += OnVehicleStateChange;
    }



    private void Unsubscribe() {
        // The null check lets this run even if Init never assigned a vehicle.
        if (null != _vehicle) {
            _vehicle.onStateChanged -= OnVehicleStateChange;
        }
    }



    #endregion
}
