/*
 * Maps each effects level to a config container asset and keeps a fallback container for levels
 * with no entry. Entries live in a serialized pair list that the base key-value container reads
 * through items. Get seeds its result with the fallback and passes it by ref to TryGet, so the
 * fallback is what comes back unless the lookup replaces it.
 */
using DALRITRO.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace EffectManagerInternal
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Effects/LevelContainer", fileName = "LevelContainer")]
    public class EffectConfigGroupLevelContainer 
        : AutoKeyValueContainer<EffectsLevel, EffectConfigGroupContainer, EffectConfigGroupLevelContainer.Pair>
    {
        [SerializeField]
        private EffectConfigGroupContainer _fallback;

        [SerializeField]
        private PairList _containers = new PairList();

        public EffectConfigGroupContainer Get(EffectsLevel effectsLevel)
        {
            EffectConfigGroupContainer container = _fallback;

            TryGet(effectsLevel, ref container);

            return container;
        }

        protected override IList<Pair> items
        {
            get { return _containers.list; }
        }

        [System.Serializable]
        public class Pair
            : IKeyValuePair<EffectsLevel, EffectConfigGroupContainer>
        {
            /// <summary>
            /// This must equal the name of the _container field below.
            /// </summary>
            public const string kContainerFieldName = "_container";

            /// <summary>
            /// The level is stored as the stable enum type and read back as EffectsLevel through
            /// the explicit key getter.
            /// </summary>
            [SerializeField]
            private EffectsLevelStableEnum _effectsLevel;

            [SerializeField]
            private EffectConfigGroupContainer _container;

            /// <summary>
            /// The explicit interface members give the base container the level as the key and the
            /// container as the value.
            /// </summary>
            EffectsLevel IKeyValuePair<EffectsLevel, EffectConfigGroupContainer>.key
            {
                get { return _effectsLevel; }
            }

            EffectConfigGroupContainer IKeyValuePair<EffectsLevel, EffectConfigGroupContainer>.value
            {
                get { return _container; }
            }
        }

        [System.Serializable]
        public class PairList
            : CustomPropertyArray<Pair>
        { }
    }
}
