/*
 * Asset mapping crow spawning obstacle types to their effects. The base key-value container reads
 * its entries from the serialized effects list through items.
 */
using Race.Common;
using System.Collections.Generic;
using UnityEngine;

namespace ALDAREX {
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Boss/Final/CrowSpawningEffectContainer", fileName = "CrowSpawningEffectContainer")]
    public class CrowSpawningEffectContainer : AutoKeyValueContainer<CrowSpawningObstacleType, CrowSpawningObstacleEffect, CrowSpawningObstacleEffect> {
        #region Serizalized
        [SerializeField]
        private EffectsList _effects = new EffectsList();
        #endregion

        protected override IList<CrowSpawningObstacleEffect> items => _effects.list;

        /// <summary>
        /// A non-generic subclass so Unity can serialize the list field.
        /// </summary>
        [System.Serializable]
        public class EffectsList : CustomPropertyArray<CrowSpawningObstacleEffect> {

        }
    }
}
