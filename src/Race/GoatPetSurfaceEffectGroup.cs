/*
 * Goat effect group asset holding jump, run and slide effect prefabs, copied from private
 * serialized fields into public runtime fields.
 */
using System;
using UnityEngine;

namespace Race
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/EffectGroups/Goat", fileName = "GoatEffectGroup")]
    public class GoatPetSurfaceEffectGroup : BasePetSurfaceEffectGroup
    {
        [SerializeField]
        private GameObject _jump;
        [SerializeField]
        private GameObject _run;
        [SerializeField]
        private GameObject _slide;

        [NonSerialized]
        public GameObject jump;
        [NonSerialized]
        public GameObject run;
        [NonSerialized]
        public GameObject slide;

        /// <summary>
        /// The public jump, run and slide fields hold values only after this copy has run.
        /// </summary>
        protected override bool CopySerialized()
        {
            run = _run;
            jump = _jump;
            slide = _slide;
            return true;
        }
    }
}
