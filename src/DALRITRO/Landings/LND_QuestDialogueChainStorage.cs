/*
 * Serializable holder for per-quest dialogue chains, keyed by quest name with a custom equality
 * comparer. The nested types give the generic serializable dictionary a concrete pair type it can
 * store.
 */
using System.Collections.Generic;

namespace DALRITRO.Landings
{
    [System.Serializable]
    public class LND_QuestDialogueChainStorage
    {
        public Chains chains;
        
        public LND_QuestDialogueChainStorage()
        {
            // Every new storage starts with an empty dictionary using the quest name comparer.
            chains = new Chains(Comparers.QuestNameComparer);
        }

        [System.Serializable]
        public class Chains : SerializableDictionary<QuestName, LND_QuestDialogueChain, Chains.Pair>
        {
            public Chains(IEqualityComparer<QuestName> comparer) : base(comparer)
            {
            }
            
            [System.Serializable]
            public class Pair : SerializableDictionary<QuestName, LND_QuestDialogueChain, Pair>.BasePair
            {
            }
        }
    }
}
