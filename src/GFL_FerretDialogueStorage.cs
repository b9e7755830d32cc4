/*
 * Keeps a dialogue state for each of four quests, starting every one at New, in a serializable
 * dictionary that compares quest keys with a stable comparer.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GFL_FerretDialogueStorage
{
	/// <summary>
	/// Used as the map's starting capacity, which equals the four quests seeded in the constructor.
	/// </summary>
	public const int kDialogueCount = 4;
	public GFL_FerretDialogueStorage.StateMap stateMap;

	public GFL_FerretDialogueStorage() : base() {
		// The collection initializer runs after the capacity and comparer are passed to the base
		// constructor.
		stateMap = new GFL_FerretDialogueStorage.StateMap(kDialogueCount, Comparers.QuestNameStableComparer) { 
            { QuestName.GF_Fawns,      DALRITRO.Landings.LND_PetDialogueState.New },
		    { QuestName.GF_Frogs,      DALRITRO.Landings.LND_PetDialogueState.New },
		    { QuestName.GF_BearHouses, DALRITRO.Landings.LND_PetDialogueState.New },
            { QuestName.GF_Hares,      DALRITRO.Landings.LND_PetDialogueState.New },
        };
	}

    [Serializable]
	public class StateMap : SerializableDictionary<QuestNameStableEnum, DALRITRO.Landings.LND_PetDialogueStateStableEnum, StateMap.Pair>
	{
        public StateMap() : base() {
        
        }

        public StateMap(int capacity, IEqualityComparer<QuestNameStableEnum> comparer) : base(capacity, comparer) {
        }

        /// <summary>
        /// Empty concrete subclass of BasePair that names itself as the pair type argument, giving
        /// the dictionary a non-generic entry type.
        /// </summary>
        [Serializable]
        public class Pair : SerializableDictionary<QuestNameStableEnum, DALRITRO.Landings.LND_PetDialogueStateStableEnum, Pair>.BasePair
        {
        }


    }
}
