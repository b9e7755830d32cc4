/*
 * Plays a damage effect when the vehicle raises onUsualDamage. It uses the child TypedDamageEffect
 * keyed by the damager's type and falls back to the default DamageEffect. Init must be called with
 * the vehicle before any damage, since it builds the map and subscribes. OnDestroy unsubscribes.
 */
using System;
using UnityEngine;

namespace Race {
    public class DamageEffectController : MonoBehaviour {
        [Serializable]
        public class DamageEffectMap : AutoKeyValueMap<DamagerType, TypedDamageEffect, TypedDamageEffect> {
            private TypedDamageEffect[] _effects;

            public DamageEffectMap(MonoBehaviour owner) {
                // Passing true includes inactive children, so effects on disabled objects are
                // still mapped.
                _effects = owner.GetComponentsInChildren<TypedDamageEffect>(true);
                Populate();
            }

            protected override TypedDamageEffect[] items { get { return _effects; } }
        }

        [SerializeField]
        private DamageEffect _defaultEffect;

        private BaseVehicleController _vehicle;
        private DamageEffectMap _effectMap;

        private void OnDestroy() {
            Unsubscribe();
        }

        public void Init(BaseVehicleController vehicle) {
            _vehicle = vehicle;
            // Overwrites the serialized reference with the first DamageEffect found among the
            // children, which may be null.
            _defaultEffect = GetComponentInChildren<DamageEffect>();
            _effectMap = new DamageEffectMap(this);

            Subscribe();
        }

        private void OnDamage(IVehicleDamager damager) {
            BaseDamageEffect effect = _defaultEffect;

            TypedDamageEffect typedEffect = null;
            if (_effectMap.TryGet(damager.damagerType, out typedEffect)) {
                effect = typedEffect;
            }

            // The effect is null when no typed effect matches and no child DamageEffect was found;
            // nothing plays then.
            if (effect != null) {
                effect.Run();
            }
        }

        private void Subscribe() {
            _vehicle.onUsualDamage += OnDamage;
        }

        private void Unsubscribe() {
            if (_vehicle != null) {
                _vehicle.onUsualDamage -= OnDamage;
            }
        }
    }
}
