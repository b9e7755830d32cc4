/*
 * Keeps the pet records in a PetStorage in step with the preset assets and tracks which pets are
 * unlocked and which one is selected. The constructor loads every preset, refreshing stored
 * records or creating new ones, and rebuilds the unlocked list and the selection from the stored
 * states. Unlock, Select and ToggleState change states and raise events, while Lock changes state
 * without raising any. The Random pet is never put in the unlocked list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DALRITRO.Utilities;
using UnityEngine;

public class PetServer
{
    public event Action<Pet> onPetUnlocked;
    public event Action<Pet> onPetStateChanged;

    private bool _disposed;

    private Pet _selectedPet;

    private PetStorage _storage;
    private List<Pet> _unlockedPets;

    #region Fields

    public int unlockedPetCount
    {
        get { return _unlockedPets.Count; }
    }

    public bool isEveryPetUnlocked
    {
        get
        {
            const int petCount = 6;
            // Six non-Random pets must be unlocked and Random itself must not be Locked; six
            // unlocked pets with Random still locked gives false.
            return _unlockedPets.Count == petCount && isRandomPetUnlocked;
        }
    }

    public Pet[] unlockedPets
    {
        get { return _unlockedPets.ToArray(); }
    }

    public bool hasNewPet
    {
        get { return _storage.hasNewPet; }
        set { _storage.hasNewPet = value; }
    }

    public Pet selectedPet
    {
        get { return _selectedPet; }
    }

    /// <summary>
    /// Returns the selected pet, or, when Random is selected, one pet drawn from the unlocked list,
    /// which never holds Random. Returns null when nothing is selected or the list is empty.
    /// </summary>
    public Pet selectedPetOrRandom
    {
        get
        {
            if (false == _selectedPet)
            {
                return null;
            }

            if (PetName.Random != _selectedPet.petName)
            {
                return _selectedPet;
            }

            if (_unlockedPets.IsNullOrEmpty())
            {
                return null;
            }

            return _unlockedPets.Random();
        }
    }

    private bool isRandomPetUnlocked
    {
        get
        {
            Pet pet;
            if (false == _storage.pets.TryGetValue(PetName.Random, out pet))
            {
                return false;
            }

            return PetState.Locked != pet.state;
        }
    }

    #endregion

    public PetServer(PetStorage storage)
    {
        _storage = storage;

        const int capacity = 7;
        _unlockedPets = new List<Pet>(capacity);

        LoadAll();
    }

    #region List of unlocked pets

    private void AddUnlockedPet(Pet pet)
    {
        if (PetName.Random != pet.petName)
        {
            _unlockedPets.Add(pet);
        }
    }

    private void RemoveUnlockedPet(Pet pet)
    {
        _unlockedPets.RemoveItemBySwap(pet);

        if (0 == _unlockedPets.Count)
        {
            _storage.hasNewPet = false;
        }
    }

    #endregion

    #region Utils

    /// <summary>
    /// Swaps Selected and Deselected; a Locked pet, or any other state, is left unchanged and
    /// returns false without raising an event.
    /// </summary>
    public bool ToggleState(Pet pet)
    {
        switch (pet.state)
        {
            case PetState.Deselected:
                SelectInternal(pet);
                return true;

            case PetState.Selected:
                DeselectInternal(pet);
                return true;

            default:
                return false;
        }
    }

    public void Select(PetName petName)
    {
        Pet pet;
        if (false == TryGet(petName, out pet))
        {
            return;
        }

        if (pet.state != PetState.Deselected)
        {
            return;
        }

        SelectInternal(pet);
    }

    private void SelectInternal(Pet pet)
    {
        // The previous selection is demoted and its event raised before the new pet's event, so
        // listeners see at most one Selected pet at each event.
        if (_selectedPet)
        {
            _selectedPet.state = PetState.Deselected;
            DelegateUtility.InvokeSafe(onPetStateChanged, _selectedPet);
        }

        pet.state = PetState.Selected;
        _selectedPet = pet;

        DelegateUtility.InvokeSafe(onPetStateChanged, pet);
    }

    private void DeselectInternal(Pet pet)
    {
        pet.state = PetState.Deselected;
        _selectedPet = null;

        DelegateUtility.InvokeSafe(onPetStateChanged, pet);
    }

    public bool Unlock(PetName petName)
    {
        Pet pet;
        if (false == TryGet(petName, out pet))
        {
            return false;
        }

        if (PetState.Locked != pet.state)
        {
            return false;
        }

        // Unlocking marks a new pet and leaves it Deselected rather than Selected; the unlock
        // event is raised before the state event.
        _storage.hasNewPet = true;
        pet.state = PetState.Deselected;
        AddUnlockedPet(pet);
        DelegateUtility.InvokeSafe(onPetUnlocked, pet);
        DelegateUtility.InvokeSafe(onPetStateChanged, pet);
        return true;
    }

    public bool TryGet(PetName petName, out Pet pet)
    {
        if (false == _storage.pets.TryGetValue(petName, out pet))
        {
            return false;
        }

        return true;
    }

    #endregion

    #region Presets loading

    private void LoadAll()
    {
        var presets = LoadPresets();
        if (presets == null)
        {
            return;
        }

        for (int i = 0, count = presets.Length; i < count; ++i)
        {
            Add(presets[i]);
        }
    }

    /// <summary>
    /// A stored pet keeps its saved state and takes its name, biome and description from the
    /// preset; a pet not yet in storage is created from the preset, including its initial state,
    /// and stored under the preset's name.
    /// </summary>
    private void Add(PetPreset preset)
    {
        var petName = preset.petName;

        Pet pet;
        if (_storage.pets.TryGetValue(petName, out pet))
        {
            pet.Init(preset);
        }
        else
        {
            pet = new Pet(preset);
            _storage.pets[petName] = pet;
        }

        OnAdd(pet);
    }

    private void OnAdd(Pet pet)
    {
        // Locked pets are skipped; if more than one stored pet is Selected, the last one loaded
        // becomes _selectedPet.
        switch (pet.state)
        {
            case PetState.Deselected:
                AddUnlockedPet(pet);
                break;

            case PetState.Selected:
                _selectedPet = pet;

                AddUnlockedPet(pet);
                break;
        }
    }

    private PetPreset[] LoadPresets()
    {
        // When the container is missing, LoadPresets returns null and LoadAll adds nothing.
        var presetContainer = Resources.Load<PetPresetContainer>("ScriptableObjects/PetPresetContainer");
        if (null == presetContainer)
        {
            return null;
        }

        return presetContainer.pets;
    }

    #endregion

    #region Biome locking

    /// <summary>
    /// Because of Conditional, calls to this method are compiled only when UNITY_EDITOR is defined.
    /// It locks every pet whose unlock biome comes later in the enum than the current biome,
    /// clearing the selection if that pet was selected.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private void LockPetsIfBiomeIsNotReached()
    {
        var currentBiome = BiomeManager.I.biomeName;

        foreach (var pet in _storage.pets.Values)
        {
            if (pet.unlockInBiome <= currentBiome)
            {
                continue;
            }

            if (PetState.Selected == pet.state)
            {
                _selectedPet = null;
            }

            pet.state = PetState.Locked;
            RemoveUnlockedPet(pet);
        }
    }

    #endregion

    /// <summary>
    /// Clears the selection if the pet was selected and drops it from the unlocked list, raising no
    /// events; an unknown name is ignored.
    /// </summary>
    public void Lock(PetName petName)
    {
        Pet pet;
        if (false == _storage.pets.TryGetValue(petName, out pet))
        {
            return;
        }

        if (PetState.Selected == pet.state)
        {
            _selectedPet = null;
        }

        pet.state = PetState.Locked;
        RemoveUnlockedPet(pet);
    }
}
