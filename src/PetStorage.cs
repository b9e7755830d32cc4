/*
 * Save-slot data for pets. Unity does not serialize Dictionary, so the runtime pets map is copied
 * into a serializable dictionary keyed by the wrapper type before serialization and rebuilt from
 * it afterwards. hasNewPet is a plain serialized field.
 */
using System;
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

[Serializable]
public class PetStorage : ISerializationCallbackReceiver
{
    [Serializable]
    private class Pets : SerializableDictionary<PetNameStableEnum, Pet, Pets.Pair>
    {
        [Serializable]
        public class Pair : BasePair
        {
        }

        public Pets(int capacity, IEqualityComparer<PetNameStableEnum> comparer) : base(capacity, comparer)
        {
        }
    }

    public bool hasNewPet;
    public Dictionary<PetName, Pet> pets;

    [SerializeField]
    private Pets _serializedPets;

    public PetStorage()
    {
        const int capacity = 7;
        pets = new Dictionary<PetName, Pet>(capacity, Comparers.PetNameComparer);
        _serializedPets = new Pets(capacity, Comparers.PetNameStableComparer);
    }

    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
        // Clearing first means the map holds only the deserialized pairs; Add throws if two pairs
        // share a key.
        pets.ClearIfNotEmpty();

        foreach (var pair in _serializedPets)
        {
            pets.Add(pair.Key, pair.Value);
        }
    }

    void ISerializationCallbackReceiver.OnBeforeSerialize()
    {
        _serializedPets.ClearIfNotEmpty();

        foreach (var pair in pets)
        {
            _serializedPets.Add(pair.Key, pair.Value);
        }
    }
}
