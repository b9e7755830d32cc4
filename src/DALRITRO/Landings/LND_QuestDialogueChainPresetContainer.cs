using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    /// <summary>
    /// Wraps up presets to have only one reference to list of presets.
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/LND_QuestDialogueChainPresetContainer")]
    public class LND_QuestDialogueChainPresetContainer : ScriptableObject
    {
        // fields
        [SerializeField]
        private ChainList _chains = new ChainList();

        /// <summary>
        /// Returns the array held by the wrapper, giving other code a single reference to every
        /// chain preset.
        /// </summary>
        public LND_QuestDialogueChainPreset[] chains { get { return _chains.list; } }

        [System.Serializable]
        public class ChainList : CustomPropertyArray<LND_QuestDialogueChainPreset>
        {
        }
    }
}
