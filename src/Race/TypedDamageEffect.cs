/*
 * Damage effect keyed by its serialized damager type, so that DamageEffectController can map
 * effects by type.
 */
using UnityEngine;

namespace Race {
    public class TypedDamageEffect : BaseDamageEffect, IKeyValuePair<DamagerType, TypedDamageEffect> {
        [SerializeField]
        private DamagerTypeStableEnum _damagerType;

        public DamagerType key { get { return _damagerType.value; } }
        public TypedDamageEffect value { get { return this; } }
    }
}
