/*
 * Fox pet preset asset that adds a working animation speed, copied into a runtime field by
 * CopySerialized.
 */
using System;
using UnityEngine;

namespace Race
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/Presets/Fox", fileName = "FoxPreset")]
    public class FoxRacePetPreset : BaseRacePetPreset
    {
        [SerializeField] private float _workingAnimationSpeed = 2.5f;

        /// <summary>
        /// Read by FoxRacePet; it stays zero until CopySerialized assigns it.
        /// </summary>
        [NonSerialized]
        public float workingAnimationSpeed;

        protected override void CopySerialized()
        {
            base.CopySerialized();

            workingAnimationSpeed = _workingAnimationSpeed;
        }
    }
}
