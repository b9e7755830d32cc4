    /*
     * A breakable box obstacle that breaks when a trigger collider tagged VehicleBody, Bumper or
     * Goat enters it. A vehicle body hit also vibrates and marks the pass as failed. Explode turns
     * the collider off, so only the first hit counts until the next spawn. Subclasses supply
     * damagerType and may add to Explode.
     */
    using UnityEngine;

    [RequireComponent(typeof(Collider2D))]
    public abstract class BoxObstacle : BaseUsualObstacle, IVehicleDamager {

        private enum HitType {
            Unsafe,
            Safe,
            None
        }

        [SerializeField] protected ParticleSystem _particles;
        [SerializeField] protected AudioSource _collapse;
        [SerializeField] protected BaseVibrationPreset _vibrationPreset;

        private Collider2D _collider;

        Transform IVehicleDamager.transform {
            get {
                return transform;
            }
        }

        #region IDamager implementation

        public abstract DamagerType damagerType {get;}

        public DamagerGroup damagerGroup {
            get {
                return DamagerGroup.Single;
            }
        }
        
        #endregion        

        #region MonoBehaviour

        protected override void Awake() {
            base.Awake();
            CaptureComponents();
        }

        /// <summary>
        /// Colliders with any other tag return HitType.None and leave the box intact.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other) {
            
            var hitType = GetHitType(other);            
            switch(hitType) {
                case HitType.Unsafe:
                    Explode();
                    Vibrate();                
                    PassTriggerHelper.SetFailureIfRequired(ref _passState);
                    break;
                case HitType.Safe:
                    Explode();
                    break;
            }
            
        }

        #endregion
        
        #region Lifecycle

        #region BaseUsualObstacle
        
        public override void OnSpawn(Vector2 point) {
            base.OnSpawn(point);
            _passTrigger.state = true;
            _collider.enabled = true;
        }

        public override void OnPush() {
            base.OnPush();
            _passTrigger.state = false;
            _collider.enabled = false;
        }
        #endregion

        #endregion

        /// <summary>
        /// Turns the collider off before the effects, so further trigger entries cannot break the
        /// box again during this spawn.
        /// </summary>
        protected virtual void Explode() {                        
            _collider.enabled = false;
            _particles.Play();
            _collapse.Play();
		}

        private void Vibrate() {

            if(null != _vibrationPreset) {
                VibrationHelper.Vibrate(_vibrationPreset, true);
            }
        }

        private void CaptureComponents() {
            _collider = GetComponent<Collider2D>();
        }

        private static HitType GetHitType(Component component) {
            if(component.CompareTag("VehicleBody")) {
                return HitType.Unsafe;
            }

            if(component.CompareTag("Bumper") || component.CompareTag("Goat")) {
                return HitType.Safe;
            }
            return HitType.None;
        }
    }
