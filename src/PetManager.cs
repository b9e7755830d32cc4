/*
 * Singleton front end over a PetServer built from the active save slot's pet storage. Whenever a
 * slot is changed, cleared or created, the old server is unsubscribed and replaced by a new one.
 * The server's unlock and state events are re-raised as static events, so listeners keep working
 * across slots.
 */
using System;
using DALRITRO.Utilities;

public sealed class PetManager : UnityAutoSingleton<PetManager, UnityAutoSingleton.ImmortalAspect>
{
    public static event Action<Pet> onPetUnlocked;
    public static event Action<Pet> onPetStateChanged;

    private PetServer _server;

    #region Fields

    public bool hasUnlockedPets
    {
        // Counts only the server's unlocked list, which excludes the Random pet, so an unlocked
        // Random alone still reads false.
        get { return _server.unlockedPetCount > 0; }
    }

    public bool isEveryPetUnlocked
    {
        get { return _server.isEveryPetUnlocked; }
    }

    public bool hasNewPet
    {
        get { return _server.hasNewPet; }
        set { _server.hasNewPet = value; }
    }

    public PetName selectedPetName
    {
        get
        {
            var pet = _server.selectedPet;
            // Falls back to PetName.NONE when nothing is selected; Pet's bool conversion serves as
            // the null check.
            return pet ? pet.petName : PetName.NONE;
        }
    }

    public PetName selectedPetNameOrRandom
    {
        get
        {
            var pet = _server.selectedPetOrRandom;
            return pet ? pet.petName : PetName.NONE;
        }
    }

    public Pet selectedPet
    {
        get { return _server.selectedPet; }
    }

    public Pet selectedPetOrRandom
    {
        get { return _server.selectedPetOrRandom; }
    }

    public Pet[] unlockedPets
    {
        get { return _server.unlockedPets; }
    }

    #endregion

    protected override void OnDestroyInternal()
    {
        Unsubscribe();
        UnsubscribeServer();
    }

    protected override void InitInternal()
    {
        // CreateServer must come before SubscribeServer, which uses the server without a null
        // check.
        CreateServer();
        Subscribe();
        SubscribeServer();
    }

    private void CreateServer()
    {
        var storage = SaveManager.I.activeSlot.petStorage;
        _server = new PetServer(storage);
    }

    public bool TryGet(PetName petName, out Pet pet)
    {
        return _server.TryGet(petName, out pet);
    }

    public void ToggleState(Pet pet)
    {
        _server.ToggleState(pet);
    }

    public void UnlockAndSelect(PetName petName)
    {
        // Random is skipped until some other pet is unlocked, because selectedPetOrRandom draws
        // from that list and returns null when it is empty.
        if (PetName.Random == petName && false == hasUnlockedPets)
        {
            return;
        }

        // Unlock returns false for a pet that is already unlocked, yet Select still runs: a
        // Deselected pet gets selected, while one already Selected is left as is.
        _server.Unlock(petName);
        _server.Select(petName);
    }

    public bool IsAvailable(PetName petName)
    {
        Pet pet;
        if (false == _server.TryGet(petName, out pet))
        {
            return false;
        }

        // Deselected and Selected both count as available.
        return PetState.Locked != pet.state;
    }

    #region Callbacks

    private void OnStorageChanged()
    {
        // The old server is unsubscribed before it is replaced, so its events stop reaching this
        // manager; the null check in UnsubscribeServer covers destruction before any server
        // exists.
        UnsubscribeServer();
        CreateServer();
        SubscribeServer();
    }

    private void OnSaveSlotChanged()
    {
        OnStorageChanged();
    }

    private void OnSaveSlotCleared(int id)
    {
        OnStorageChanged();
    }

    private void OnSaveSlotCreated(int id)
    {
        OnStorageChanged();
    }

    private void OnPetUnlocked(Pet pet)
    {
        DelegateUtility.InvokeSafe(onPetUnlocked, pet);
    }

    private void OnPetStateChanged(Pet pet)
    {
        DelegateUtility.InvokeSafe(onPetStateChanged, pet);
    }

    #endregion

    #region Subscription

    private void Subscribe()
    {
        SaveManager.onSaveSlotChanged += OnSaveSlotChanged;
        SaveManager.onSaveSlotCleared += OnSaveSlotCleared;
        SaveManager.onSaveSlotCreated += OnSaveSlotCreated;
    }

    private void Unsubscribe()
    {
        SaveManager.onSaveSlotChanged -= OnSaveSlotChanged;
        SaveManager.onSaveSlotCleared -= OnSaveSlotCleared;
        SaveManager.onSaveSlotCreated -= OnSaveSlotCreated;
    }

    private void SubscribeServer()
    {
        _server.onPetUnlocked += OnPetUnlocked;
        _server.onPetStateChanged += OnPetStateChanged;
    }

    private void UnsubscribeServer()
    {
        if (_server != null)
        {
            _server.onPetUnlocked -= OnPetUnlocked;
            _server.onPetStateChanged -= OnPetStateChanged;
        }
    }

    #endregion
}
