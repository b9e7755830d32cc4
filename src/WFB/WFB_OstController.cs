using DALRITRO.Utilities;
using DG.Tweening;
using UnityEngine;

#pragma warning disable 649

namespace WFB
{
    /// <summary>
    /// Music of the crow boss stage: starts after a delay and fades out once the run ends by crash,
    /// win or loss.
    /// </summary>
    public class WFB_OstController : MonoBehaviour
    {
        [SerializeField] private AudioSource _ost;
        [SerializeField] private float _ostFadeDuration = 1f;

        private BaseVehicleController _vehicle;

        private void OnDestroy()
        {
            Unsubscribe();
        }

        public void Init(BaseVehicleController vehicle)
        {
            _vehicle = vehicle;

            Subscribe();
        }

        /// <summary>
        /// A delay of zero starts the music at once.
        /// </summary>
        public void Run(float delay)
        {
            if (delay <= 0f)
            {
                _ost.Play();
                return;
            }

            CoroutineUtility.Invoke(this, _ost.Play, delay);
        }

        private void OnVehicleStateChange(VehicleState state)
        {
            switch (state)
            {
                case VehicleState.Crashed:
                case VehicleState.Won:
                case VehicleState.Lost:
                {
                    _ost.DOFade(0f, _ostFadeDuration);
                    break;
                }
            }
        }

        private void Subscribe()
        {
            _vehicle.onStateChanged += OnVehicleStateChange;
        }

        private void Unsubscribe()
        {
            if (null != _vehicle)
            {
                _vehicle.onStateChanged -= OnVehicleStateChange;
            }
        }
    }
}
