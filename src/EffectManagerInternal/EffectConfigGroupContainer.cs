/*
 * Keeps an effect config group in an asset and, when CopySerialized runs, clones the serialized
 * _group into the group field, which is not serialized and is the one read at runtime.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace EffectManagerInternal
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Effects/ConfigContainer", fileName = "ConfigContainer")]
    public class EffectConfigGroupContainer : BasePreset
    {
        /// <summary>
        /// This must equal the serialized field's name below, so renaming _group needs this string
        /// changed too.
        /// </summary>
        public const string kGroupFieldName = "_group";

        [SerializeField]
        private EffectConfigGroup _group;

        [System.NonSerialized]
        public EffectConfigGroup group;

        protected override bool CopySerialized()
        {
            group = this.CloneSerializable(_group);
            return true;
        }
    }
}
