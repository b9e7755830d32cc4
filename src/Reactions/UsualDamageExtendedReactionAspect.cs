/*
 * Extends the damage reaction so the chance between special and regular lines can be set per
 * damager type. Init runs the base setup, which already subscribes, and then builds the ratio
 * table from the inspector list. Damage lookups start from the shared ratio and consult that table
 * for the damager's type.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions 
{
    public class UsualDamageExtendedReactionAspect : UsualDamageReactionAspect
    {
        [System.Serializable]
        public class DamagerProbability
        {
            public DamagerTypeStableEnum damager;
            [UnityEngine.Range(0f, 1f)]
            public float regularVsSpecialRatio = 1f;
        }
        [System.Serializable]
        public class DamagerProbabilityList : CustomPropertyArray<DamagerProbability> 
        {
        }

        [SerializeField]
        private DamagerProbabilityList _overridenRatios;

        private Dictionary<DamagerType, float> _ratios;

        public override void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            base.Init(controller, holder);

            InitProbabilities();
        }

        protected override BaseDialogue GetRandomDialogue(IVehicleDamager damager)
        {
            BaseDialogue result = null;

            float ratio = _regularVsSpecialRatio;
            // ratio starts at the shared value and is passed by ref so that an override for this
            // damager type can replace it.
            DictionaryUtility.TryGetValue(_ratios, damager.damagerType, ref ratio);

            bool success = RandomUtility.GetLucky(ratio);

            if (success)
            {
                result = GetRandomSpecialDialogue(damager);
            }
            else
            {
                result = GetRandomRegularDialogue(damager);
            }

            // The fallback to the other kind runs only when the regular-only-if-special
            // restriction is off, as in the base method.
            if (!result && !_useRegularOnlyIfInSpecial)
            {
                if (success)
                {
                    result = GetRandomRegularDialogue(damager);
                }
                else
                {
                    result = GetRandomSpecialDialogue(damager);
                }
            }

            return result;

        }

        private void InitProbabilities()
        {
            DamagerProbability[] overriden = _overridenRatios.list;
            int length = overriden.Length;

            _ratios = new Dictionary<DamagerType, float>(length);

            for (int i = 0; i < length; i++) 
            {
                var item = overriden[i];
                DamagerTypeStableEnum damager = item.damager;
                float ratio = item.regularVsSpecialRatio;

                // Because this uses indexer assignment, a damager listed twice keeps the later
                // entry's ratio.
                _ratios[damager] = ratio;
            }
        }
    } 
}
