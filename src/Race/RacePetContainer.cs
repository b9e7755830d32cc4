/*
 * Asset that lists race pet prefabs and exposes them to the base container through items. Each
 * prefab supplies its PetName as its IKeyValuePair key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race {
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/PetContainer", fileName = "RacePetContainer")]
    public class RacePetContainer : AutoKeyValueContainer<PetName, BaseRacePet, BaseRacePet> {
        [Serializable]
        public class RacePetList : CustomPropertyArray<BaseRacePet> {
        }

        [SerializeField]
        private RacePetList _pets = new RacePetList();

        protected override IList<BaseRacePet> items { get { return _pets.list; } }
    }
}
