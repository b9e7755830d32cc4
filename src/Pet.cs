/*
 * Holds one pet's runtime data; only its state is serialized, while name, biome and description
 * are refilled from a preset.
 */
using System;
using UnityEngine;

[Serializable]
public class Pet
{
    private PetName _petName;
    private BiomeName _unlockInBiome;
    private string _description;

    [SerializeField]
    private PetState _state;

    #region Fields

    public PetName petName
    {
        get { return _petName; }
    }

    public string description
    {
        get { return _description; }
    }

    public PetState state
    {
        get { return _state; }
        set { _state = value; }
    }

    public BiomeName unlockInBiome
    {
        get { return _unlockInBiome; }
    }

    #endregion

    public Pet(PetPreset preset)
    {
        Init(preset);
        _state = preset.state;
    }

    /// <summary>
    /// Init leaves _state untouched, so refreshing a stored pet from its preset keeps the saved
    /// state; only the constructor copies the preset's initial state.
    /// </summary>
    public void Init(PetPreset preset)
    {
        _petName = preset.petName;
        _unlockInBiome = preset.unlockInBiome;
        _description = preset.description;
    }

    public static implicit operator bool(Pet pet)
    {
        return pet != null;
    }
}
