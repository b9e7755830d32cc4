using System;
using DALRITRO.Utilities;
using UnityEngine;

#pragma warning disable 649

namespace WFB
{
    /// <summary>
    /// The plain crow of the crow boss intro: once run it keeps pace with the vehicle at a fixed
    /// offset; on leaving it flies out up and ahead at its own speed and reports the fly-out.
    /// </summary>
    public class CrowNormalController : MonoBehaviour
    {
        private static readonly int kFlyOutTriggerHash = Animator.StringToHash("FlyOut");

        [SerializeField] private Animator _animator;
        [SerializeField] private Vector2 _vehicleOffset = new Vector2(3f, 4f);
        [SerializeField] private Vector2 _flyOutVelocity = new Vector2(12f, 6f);

        private Transform _transform;
        private Transform _vehicleTransform;
        private bool _isFollowing;
        private bool _isFlyingOut;

        public event Action onFlyOut;

        public void Init(BaseVehicleController vehicle)
        {
            _transform = transform;
            _vehicleTransform = vehicle.transform;
        }

        public void Run()
        {
            _isFollowing = true;
            _isFlyingOut = false;
        }

        public void Leave()
        {
            _isFollowing = false;
            _isFlyingOut = true;
            _animator.SetTrigger(kFlyOutTriggerHash);
            onFlyOut.InvokeSafe();
        }

        private void LateUpdate()
        {
            if (_isFollowing)
            {
                Vector2 target = _vehicleTransform.position;
                _transform.position = target + _vehicleOffset;
            }
            else if (_isFlyingOut)
            {
                Vector2 position = _transform.position;
                _transform.position = position + _flyOutVelocity * Time.deltaTime;
            }
        }
    }
}
