/*
 * Serializable ChuSkinName wrapper with an implicit conversion from the plain enum value.
 */
using System;

[Serializable]
public class ChuSkinNameStableEnum : StableEnum<ChuSkinName>
{
    public static implicit operator ChuSkinNameStableEnum(ChuSkinName value)
    {
        return new ChuSkinNameStableEnum() { _value = value };
    }
}
