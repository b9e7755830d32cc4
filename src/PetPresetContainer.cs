/*
 * Asset holding the pet presets; PetServer loads it from Resources and reads pets, the wrapped
 * list's array.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Pets/PetPresetContainer")]
public class PetPresetContainer : ScriptableObject
{
    [Serializable]
    public class PetPresetList : CustomPropertyArray<PetPreset>
    {
    }

    #region Fields

    public PetPreset[] pets
    {
        get { return _pets.list; }
    }

    #endregion

    [SerializeField]
    private PetPresetList _pets = new PetPresetList();
}
