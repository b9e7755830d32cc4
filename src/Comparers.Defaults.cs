using System.Collections.Generic;
using DALRITRO.Landings;
using UnityEngine;

/// <summary>
/// Shared equality comparers for keyed dictionaries and sets. The typed comparer structs of
/// Comparers.cs cannot build without the game's core, so the enum keys here use the runtime's
/// default enum comparer, which also compares and hashes by value without boxing. The comparers
/// for the core's key types and for the stable enum wrappers are in Comparers.cs.
/// </summary>
public static partial class Comparers
{
	public static readonly ColorComparer ColorComparer = new ColorComparer();

	public static readonly IEqualityComparer<BiomeName> BiomeNameComparer = EqualityComparer<BiomeName>.Default;
	public static readonly IEqualityComparer<CarName> CarNameComparer = EqualityComparer<CarName>.Default;
	public static readonly IEqualityComparer<ChuSkinName> ChuSkinComparer = EqualityComparer<ChuSkinName>.Default;
	public static readonly IEqualityComparer<DamagerType> DamagerTypeComparer = EqualityComparer<DamagerType>.Default;
	public static readonly IEqualityComparer<GFRE.NoteColor> GFRE_NoteColorComparer = EqualityComparer<GFRE.NoteColor>.Default;
	public static readonly IEqualityComparer<InputType> InputTypeComparer = EqualityComparer<InputType>.Default;
	public static readonly IEqualityComparer<ItemType> ItemTypeComparer = EqualityComparer<ItemType>.Default;
	public static readonly IEqualityComparer<LetterFriendName> LetterFriendNameComparer = EqualityComparer<LetterFriendName>.Default;
	public static readonly IEqualityComparer<ModificatorName> ModificatorNameComparer = EqualityComparer<ModificatorName>.Default;
	public static readonly IEqualityComparer<PetName> PetNameComparer = EqualityComparer<PetName>.Default;
	public static readonly IEqualityComparer<PlayerName> PlayerNameComparer = EqualityComparer<PlayerName>.Default;
	public static readonly IEqualityComparer<QuestName> QuestNameComparer = EqualityComparer<QuestName>.Default;
	public static readonly IEqualityComparer<SlotCardColor> SlotCardColorComparer = EqualityComparer<SlotCardColor>.Default;
	public static readonly IEqualityComparer<SpeakerName> SpeakerNameComparer = EqualityComparer<SpeakerName>.Default;
	public static readonly IEqualityComparer<SystemLanguage> SystemLanguageComparer = EqualityComparer<SystemLanguage>.Default;
	public static readonly IEqualityComparer<TravelBook.ContentName> TravelBookContentNameComparer = EqualityComparer<TravelBook.ContentName>.Default;
}
