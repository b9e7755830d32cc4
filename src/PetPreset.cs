/*
 * Asset describing one pet, read by PetServer to create new pets and refresh stored ones. Name and
 * biome sit in serializable wrappers unwrapped by the getters, and state is a new pet's initial
 * state.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Pets/PetPreset")]
public class PetPreset : ScriptableObject
{
    [SerializeField] private PetNameStableEnum _petName;

    [SerializeField] private PetState _state;

    [SerializeField] private BiomeNameStableEnum _unlockInBiome;

    [SerializeField] private string _description;

    #region Fields

    public PetName petName
    {
        get { return _petName.value; }
    }

    public PetState state
    {
        get { return _state; }
    }

    public BiomeName unlockInBiome
    {
        get { return _unlockInBiome.value; }
    }

    public string description
    {
        get { return _description; }
    }

    #endregion
}
