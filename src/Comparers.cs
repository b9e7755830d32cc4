/*
 * Equality comparers for the game's enums and stable-enum wrappers, plus static shared instances
 * of some of them. Each plain comparer tests two values with == and hashes by casting to int, so
 * equal values share a hash; e.g. a value whose underlying number is 7 hashes to 7. The
 * stable-enum comparers instead compare and hash the wrapper's value field, so wrappers holding
 * the same value count as equal whatever else they hold. No struct keeps state, so any instance or
 * copy behaves the same.
 */
using System.Collections.Generic;
using DALRITRO.Landings;
using UnityEngine;

/// <summary>
/// ButtonName values: equal under ==, hashed by their underlying number.
/// </summary>
public struct ButtonNameEnumComparer : IEqualityComparer<ButtonName>
{
    public bool Equals(ButtonName x, ButtonName y)
    {
        return x == y;
    }

    public int GetHashCode(ButtonName obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Works on the Name type nested in InputPlayer, with the same == and int-cast hash.
/// </summary>
public struct InputPlayerNameEnumComparer : IEqualityComparer<InputPlayer.Name>
{
    public bool Equals(InputPlayer.Name x, InputPlayer.Name y)
    {
        return x == y;
    }

    public int GetHashCode(InputPlayer.Name obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// StepLocation values compared with == and hashed by their underlying number.
/// </summary>
public struct StepLocationEnumComparer : IEqualityComparer<StepLocation>
{
    public bool Equals(StepLocation x, StepLocation y)
    {
        return x == y;
    }

    public int GetHashCode(StepLocation obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Plain LetterFriendName comparer; the wrapper form below compares by its value field.
/// </summary>
public struct LetterFriendNameEnumComparer : IEqualityComparer<LetterFriendName>
{
    public bool Equals(LetterFriendName x, LetterFriendName y)
    {
        return x == y;
    }

    public int GetHashCode(LetterFriendName obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Reads only the value field, so two wrappers with the same value are equal and, through the cast
/// below, share a hash.
/// </summary>
public struct LetterFriendNameStableEnumComparer : IEqualityComparer<LetterFriendNameStableEnum>
{
    public bool Equals(LetterFriendNameStableEnum x, LetterFriendNameStableEnum y)
    {
        return x.value == y.value;
    }

    public int GetHashCode(LetterFriendNameStableEnum obj)
    {
        return (int)obj.value;
    }
}

/// <summary>
/// ChuSkinName values compared with == and hashed by their underlying number.
/// </summary>
public struct ChuSkinEnumComparer : IEqualityComparer<ChuSkinName>
{
    public bool Equals(ChuSkinName x, ChuSkinName y)
    {
        return x == y;
    }

    public int GetHashCode(ChuSkinName obj)
    {
        return (int)obj;
    }
}

public struct ReskinnerEnumComparer : IEqualityComparer<ReskinnerType>
{
    public bool Equals(ReskinnerType x, ReskinnerType y)
    {
        return x == y;
    }

    public int GetHashCode(ReskinnerType obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Works on Unity's SystemLanguage enum; the hash is the language's underlying number.
/// </summary>
public struct SystemLanguageEnumComparer : IEqualityComparer<SystemLanguage>
{
    public bool Equals(SystemLanguage x, SystemLanguage y)
    {
        return x == y;
    }

    public int GetHashCode(SystemLanguage obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Plain QuestName comparer; the wrapper form follows it.
/// </summary>
public struct QuestNameEnumComparer : IEqualityComparer<QuestName>
{
    public bool Equals(QuestName x, QuestName y)
    {
        return x == y;
    }

    public int GetHashCode(QuestName obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Equality and hash both use only the wrapper's value field, keeping them consistent.
/// </summary>
public struct QuestNameStableEnumComparer : IEqualityComparer<QuestNameStableEnum>
{
    public bool Equals(QuestNameStableEnum x, QuestNameStableEnum y)
    {
        return x.value == y.value;
    }

    public int GetHashCode(QuestNameStableEnum obj)
    {
        return (int)obj.value;
    }
}

/// <summary>
/// Works on the WeatherType nested in Weather; hash is its underlying number.
/// </summary>
public struct WeatherTypeEnumComparer : IEqualityComparer<Weather.WeatherType>
{
    public bool Equals(Weather.WeatherType x, Weather.WeatherType y)
    {
        return x == y;
    }

    public int GetHashCode(Weather.WeatherType obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Works on the DayPart nested in Weather, same scheme.
/// </summary>
public struct DayPartEnumComparer : IEqualityComparer<Weather.DayPart>
{
    public bool Equals(Weather.DayPart x, Weather.DayPart y)
    {
        return x == y;
    }

    public int GetHashCode(Weather.DayPart obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Plain PetName comparer; the wrapper form follows it.
/// </summary>
public struct PetNameEnumComparer : IEqualityComparer<PetName>
{
    public bool Equals(PetName x, PetName y)
    {
        return x == y;
    }

    public int GetHashCode(PetName obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Compares and hashes PetNameStableEnum by its value field alone.
/// </summary>
public struct PetNameStableEnumComparer : IEqualityComparer<PetNameStableEnum>
{
    public bool Equals(PetNameStableEnum x, PetNameStableEnum y)
    {
        return x.value == y.value;
    }

    public int GetHashCode(PetNameStableEnum obj)
    {
        return (int)obj.value;
    }
}

public struct PlayerNameEnumComparer : IEqualityComparer<PlayerName>
{
    public bool Equals(PlayerName x, PlayerName y)
    {
        return x == y;
    }

    public int GetHashCode(PlayerName obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Plain BiomeName comparer; the wrapper form follows it.
/// </summary>
public struct BiomeNameEnumComparer : IEqualityComparer<BiomeName>
{
    public bool Equals(BiomeName x, BiomeName y)
    {
        return x == y;
    }

    public int GetHashCode(BiomeName obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Compares and hashes BiomeNameStableEnum by its value field alone.
/// </summary>
public struct BiomeNameStableEnumComparer : IEqualityComparer<BiomeNameStableEnum>
{
    public bool Equals(BiomeNameStableEnum x, BiomeNameStableEnum y)
    {
        return x.value == y.value;
    }

    public int GetHashCode(BiomeNameStableEnum obj)
    {
        return (int)obj.value;
    }
}

public struct InputTypeEnumComparer : IEqualityComparer<InputType>
{
    public bool Equals(InputType x, InputType y)
    {
        return x == y;
    }

    public int GetHashCode(InputType obj)
    {
        return (int)obj;
    }
}

public struct CarNameEnumComparer : IEqualityComparer<CarName>
{
    public bool Equals(CarName x, CarName y)
    {
        return x == y;
    }

    public int GetHashCode(CarName obj)
    {
        return (int)obj;
    }
}


/// <summary>
/// ModificatorName values compared with == and hashed by their underlying number.
/// </summary>
public struct ModificatorNameEnumComparer : IEqualityComparer<ModificatorName>
{
    public bool Equals(ModificatorName x, ModificatorName y)
    {
        return x == y;
    }

    public int GetHashCode(ModificatorName obj)
    {
        return (int)obj;
    }
}

public struct ModificatorHolderEnumComparer : IEqualityComparer<ModificatorHolder>
{
    public bool Equals(ModificatorHolder x, ModificatorHolder y)
    {
        return x == y;
    }

    public int GetHashCode(ModificatorHolder obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Keyed on UsualObstacleType, though the struct name drops the Usual prefix.
/// </summary>
public struct ObstacleTypeEnumComparer : IEqualityComparer<UsualObstacleType>
{
    public bool Equals(UsualObstacleType x, UsualObstacleType y)
    {
        return x == y;
    }

    public int GetHashCode(UsualObstacleType obj)
    {
        return (int)obj;
    }
}

public struct DamagerTypeEnumComparer : IEqualityComparer<DamagerType>
{
    public bool Equals(DamagerType x, DamagerType y)
    {
        return x == y;
    }

    public int GetHashCode(DamagerType obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// ZoneName values compared with == and hashed by their underlying number; a shared instance is
/// kept below.
/// </summary>
public struct ZoneNameEnumComparer : IEqualityComparer<ZoneName>
{
    public bool Equals(ZoneName x, ZoneName y)
    {
        return x == y;
    }

    public int GetHashCode(ZoneName obj)
    {
        return (int)obj;
    }
}

public struct SceneNameEnumComparer : IEqualityComparer<SceneName>
{
    public bool Equals(SceneName x, SceneName y)
    {
        return x == y;
    }

    public int GetHashCode(SceneName obj)
    {
        return (int)obj;
    }
}

public struct SpeakerNameEnumComparer : IEqualityComparer<SpeakerName>
{
    public bool Equals(SpeakerName x, SpeakerName y)
    {
        return x == y;
    }

    public int GetHashCode(SpeakerName obj)
    {
        return (int)obj;
    }
}

public struct ArtNameEnumComparer : IEqualityComparer<ArtName>
{
    public bool Equals(ArtName x, ArtName y)
    {
        return x == y;
    }

    public int GetHashCode(ArtName obj)
    {
        return (int)obj;
    }
}

public struct ItemTypeEnumComparer : IEqualityComparer<ItemType>
{
    public bool Equals(ItemType x, ItemType y)
    {
        return x == y;
    }

    public int GetHashCode(ItemType obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Works on the NoteColor nested in GFRE, with the same == and int-cast hash.
/// </summary>
public struct GFRE_NoteColorComparer : IEqualityComparer<GFRE.NoteColor>
{
    public bool Equals(GFRE.NoteColor x, GFRE.NoteColor y)
    {
        return x == y;
    }

    public int GetHashCode(GFRE.NoteColor obj)
    {
        return (int)obj;
    }
}

public struct SlotCardColorEnumComparer : IEqualityComparer<SlotCardColor>
{
    public bool Equals(SlotCardColor x, SlotCardColor y)
    {
        return x == y;
    }

    public int GetHashCode(SlotCardColor obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Works on the ContentName nested in TravelBook, same scheme.
/// </summary>
public struct TravelBookContentNameEnumComparer : IEqualityComparer<TravelBook.ContentName>
{
    public bool Equals(TravelBook.ContentName x, TravelBook.ContentName y)
    {
        return x == y;
    }

    public int GetHashCode(TravelBook.ContentName obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// The shared comparers whose keys belong to the game's core, and those of the stable enum wrappers
/// (compared by value); the others are in Comparers.Defaults.cs.
/// </summary>
public static partial class Comparers
{
    /// <summary>
    /// One shared stateless instance; passing it where an IEqualityComparer is expected boxes a
    /// copy, which behaves identically.
    /// </summary>
    public static readonly ArtNameEnumComparer ArtNameComparer = new ArtNameEnumComparer();
    /// <summary>
    /// The wrapper comparers here match keys by their value field rather than by the whole struct.
    /// </summary>
    public static readonly LetterFriendNameStableEnumComparer LetterFriendNameStableComparer = new LetterFriendNameStableEnumComparer();
    public static readonly PetNameStableEnumComparer PetNameStableComparer = new PetNameStableEnumComparer();
    public static readonly QuestNameStableEnumComparer QuestNameStableComparer = new QuestNameStableEnumComparer();
    public static readonly ObstacleTypeEnumComparer ObstacleTypeComparer = new ObstacleTypeEnumComparer();
    public static readonly WeatherTypeEnumComparer WeatherTypeComparer = new WeatherTypeEnumComparer();
    public static readonly ZoneNameEnumComparer ZoneNameComparer = new ZoneNameEnumComparer();
}
