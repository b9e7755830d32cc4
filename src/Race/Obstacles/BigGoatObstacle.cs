namespace Race.Obstacles {
    using UnityEngine;
    using DALRITRO.Utilities;
    using global::Obstacles.BigGoatInternal;

    public class BigGoatObstacle : BaseUsualObstacle {

        [SerializeField] private BigGoatDamagerTrigger _trigger;

        #if UNITY_2019_1_OR_NEWER
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_damager")]
        #endif
        [SerializeField] private BigGoatController _movableController;
        [SerializeField] private BigGoatObstaclePreset _preset;

        private GameObject _gameObject;

        public override UsualObstacleType type {
            get {
                return UsualObstacleType.Goat;
            }
        }

        #region BaseUsualObstacle
        public override void OnInstantiate() {
			base.OnInstantiate();

            _gameObject = gameObject;
            _trigger.Init(OnTrigger);
            InitMovableController();
		}

        public override void OnSpawn(Vector2 point) {
            base.OnSpawn(point);
            AdjustHeight();
        }

        public override void OnPop() {
			base.OnPop();
			_gameObject.SetActive(true);
		}

		public override void OnPush() {
			base.OnPush();
            _movableController.Restore();
			_gameObject.SetActive(false);
		}

        public override SpawnState CanSpawn(Vector2 point) {
            var filter = new ContactFilter2D() {
                useTriggers = true,
                useLayerMask = true,
                layerMask = Consts.LayerMasks.AllSurface
            };
            RaycastHit2D hit;
            
            if(SurfaceHelper.Sample(ref point, out hit, filter, true)) {
                var surface = BaseSurface.Get(hit.collider);
                if(surface && surface.type == SurfaceType.WallSplitFake) {
                    return SpawnState.Replace;
                }
            }
            return SpawnState.Ok;
        }

        private void AdjustHeight() {
            var y = _transform.position.y + _preset.spawnHeight;
            _transform.ReplaceY(y);
        }
        #endregion

        private void OnTrigger(Collider2D other) {
            if(other.CompareTag("VehicleBody")) {
                _movableController.WakeUp();
            }
        }

        private void InitMovableController() {

            var targetParent = transform.parent.parent;
            _movableController.Init(targetParent, OnVehicleDamage);
        }

        private void OnVehicleDamage() {
            
            PassTriggerHelper.SetFailureIfRequired(ref _passState);
            UsualObstaclePassInformer.InformOnPass(this);
        }
    }
}
