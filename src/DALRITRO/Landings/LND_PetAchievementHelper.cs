/*
 * Turns pet unlocks into achievements. From Awake until OnDestroy it listens to the static
 * PetManager unlock event and triggers the achievement that matches the unlocked pet's name.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class LND_PetAchievementHelper : MonoBehaviour
    {
        [SerializeField]
        private SimpleAchievement _owl;
        [SerializeField]
        private SimpleAchievement _ferret;
        [SerializeField]
        private SimpleAchievement _fox;
        [SerializeField]
        private SimpleAchievement _goat;
        [SerializeField]
        private SimpleAchievement _robot;
        [SerializeField]
        private SimpleAchievement _chameleon;
        [SerializeField]
        private SimpleAchievement _all;


        private void Awake()
        {
            Subscribe();
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        private void Subscribe()
        {
            // The event is static, so the unsubscribe in OnDestroy is what stops a destroyed
            // helper from still receiving unlocks.
            PetManager.onPetUnlocked += OnPetUnlocked;
        }

        private void Unsubscribe()
        {
            PetManager.onPetUnlocked -= OnPetUnlocked;
        }

        private void OnPetUnlocked(Pet pet)
        {
            // Pet names not listed below are ignored.
            switch(pet.petName)
            {
                case PetName.Owl     : { _owl      .Trigger(); break; }
                case PetName.Ferret  : { _ferret   .Trigger(); break; }
                case PetName.Fox     : { _fox      .Trigger(); break; }
                case PetName.Goat    : { _goat     .Trigger(); break; }
                case PetName.Robot   : { _robot    .Trigger(); break; }
                case PetName.Сhameleon: { _chameleon.Trigger(); break; }
                // Only an unlock reported under the Random name checks for the all-pets
                // achievement, and it fires only once PetManager reports every pet unlocked.
                // Unlocks of the named pets never trigger it here.
                case PetName.Random  :
                {
                    if(PetManager.I.isEveryPetUnlocked)
                    {
                        _all.Trigger();   
                    }
                    break;
                }
            }
        }
    }
}
