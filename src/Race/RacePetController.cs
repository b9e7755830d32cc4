/*
 * Creates the race pet for the player's selection and starts it. Init reads the selected name from
 * PetManager, then InitPet resets the lists and map. InitPet instantiates the prefab from the
 * container under _root and registers it, also as a world pet when it derives from
 * BaseWorldRacePet. Run counts runs and starts the pet, so Init must come first. When no prefab is
 * found, _pet stays null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

namespace Race {
    public class RacePetController : MonoBehaviour {
        [SerializeField]
        private Transform _root;

        [SerializeField, FormerlySerializedAs("_container")]
        private RacePetContainer _petContainer;

        [SerializeField]
        private PetSurfaceEffectGlobalContainer _effectContainer;

        private bool _isRandomPet;

        private int _runCount;

        private PetName _selectedPetName;

        private BaseRacePet _pet;
        private List<BaseRacePet> _pets;

        private List<BaseWorldRacePet> _worldPets;

        private Dictionary<PetName, BaseRacePet> _petsMap;

        public bool isPetAvailable { get { return _selectedPetName != PetName.NONE; } }
        public bool isPetRunning { get { return _pet != null && _pet.isRunning; } }
        public bool hasPetRun { get { return _runCount > 0; } }

        /// <summary>
        /// NONE before the first Run. Otherwise it is the spawned pet's own name when the selection
        /// was Random, else the selected name. For example, Random selected and a spawned pet named
        /// X gives X after one Run.
        /// </summary>
        public PetName lastRunningPet { get { return _runCount > 0 ? (_isRandomPet && _pet != null ? _pet.petName : _selectedPetName) : PetName.NONE; } }

        public IList<BaseWorldRacePet> worldPets { get { return _worldPets; } }

        public PetSurfaceEffectGlobalContainer effectContainer { get { return _effectContainer; } }

        public void Init() {
            _selectedPetName = PetManager.I.selectedPetName;
            _isRandomPet = _selectedPetName == PetName.Random;

            InitPet();
        }

        public void Run() {
            _runCount++;
            _pet.Run();
        }

        private BaseRacePet InstantiatePet(PetName name) {
            BaseRacePet prefab = _petContainer[name];
            if (prefab != null) {
                BaseRacePet result = Instantiate(prefab, _root);
                // Init on the new instance also deactivates it until Run.
                result.Init(this);

                return result;
            }

            return null;
        }

        private void InitPet() {
            InitContainers(1);

            // Instantiates from selectedPetNameOrRandom, which can differ from _selectedPetName;
            // lastRunningPet then reads the instance's petName.
            PetName petName = PetManager.I.selectedPetNameOrRandom;
            _pet = InstantiatePet(petName);

            TryAddPet(_pet);
        }

        private void InitPets() {
            // Instantiates every unlocked pet instead of one and sizes the containers to that
            // count.
            var pets = PetManager.I.unlockedPets;
            int petsCount = pets.Length;

            InitContainers(petsCount);

            foreach (var rawPet in pets) {
                var petName = rawPet.petName;
                BaseRacePet pet = InstantiatePet(petName);
                TryAddPet(pet);
            }
        }

        private void TryAddPet(BaseRacePet pet) {
            if (pet != null) {
                _pets.Add(pet);
                // Dictionary.Add throws on a duplicate petName, so two pets with the same name
                // cannot both be registered.
                _petsMap.Add(pet.petName, pet);

                TryAddWorldPet(pet);
            }
        }

        private void TryAddWorldPet(BaseRacePet pet) {
            BaseWorldRacePet worldPet = pet as BaseWorldRacePet;
            if (worldPet != null) {
                _worldPets.Add(worldPet);
            }
        }
        
        /// <summary>
        /// Replaces all three containers and drops earlier registrations; the count only sets the
        /// initial capacity.
        /// </summary>
        private void InitContainers(int petsCount) {
            _pets = new List<BaseRacePet>(petsCount);
            _petsMap = new Dictionary<PetName, BaseRacePet>(petsCount);

            _worldPets = new List<BaseWorldRacePet>(petsCount);
        }

        /// <summary>
        /// Calls to this method are removed from builds where UNITY_EDITOR is not defined.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        private void CheckPets() {
            var pets = PetManager.I.unlockedPets;
            PetName[] pets1 = Array.ConvertAll(pets, x => x.petName);
            PetName[] pets2 = Array.ConvertAll(_petsMap.Values.ToArray(), x => x.petName);
            // These are names unlocked in PetManager that have no registered pet instance.
            PetName[] missingPets = pets1.Except(pets2).ToArray();

            if (missingPets.Length > 0) {
                string[] missingPetsStringArray = Array.ConvertAll(missingPets, x => EnumUtility.ToName(x));
            }
        }
    }
}
