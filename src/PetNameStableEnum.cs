/*
 * Implicitly wraps a PetName for serialized fields and keys.
 */
using System;

[Serializable]
public class PetNameStableEnum : StableEnum<PetName>
{
    public static implicit operator PetNameStableEnum(PetName value)
    {
        return new PetNameStableEnum {_value = value};
    }
}
