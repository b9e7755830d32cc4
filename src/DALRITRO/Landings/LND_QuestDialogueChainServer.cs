  /*
   * Fills a save storage object with per-quest dialogue chains built from a preset asset under
   * Resources. Presets load as soon as the object is constructed. Each preset either creates a new
   * chain under its quest name or re-initializes the chain already stored there, so the stored
   * chain object is kept. The chains property exposes the storage's own dictionary.
   */
  using System.Collections.Generic;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_QuestDialogueChainServer
    {
        private readonly LND_QuestDialogueChainStorage _storage;
        /// <summary>
        /// Not a copy: changes made through this property land in the storage.
        /// </summary>
        public Dictionary<QuestName, LND_QuestDialogueChain> chains => _storage.chains;

        public LND_QuestDialogueChainServer(LND_QuestDialogueChainStorage storage)
        {
            _storage = storage;

            LoadChains();
        }

        private void LoadChains()
        {
            LND_QuestDialogueChainPreset[] presets = LoadPresets();

            if (null == presets)
            {
                // If the container asset is missing, the storage is left unchanged.
                return;
            }

            for (int i = 0, count = presets.Length; i < count; ++i)
            {
                AddChain(presets[i]);
            }
        }

        private void AddChain(LND_QuestDialogueChainPreset preset)
        {
            // If two presets share a quest name, the later one re-initializes the chain created by
            // the earlier one.
            if (!_storage.chains.TryGetValue(preset.questName, out LND_QuestDialogueChain chain))
            {
                chain = new LND_QuestDialogueChain(preset);
                _storage.chains[preset.questName] = chain;
            }
            else
            {
                chain.Init(preset);
            }
        }

        private LND_QuestDialogueChainPreset[] LoadPresets()
        {
            LND_QuestDialogueChainPresetContainer container = 
                Resources.Load<LND_QuestDialogueChainPresetContainer>("ScriptableObjects/QuestDialogueChainPresetContainer");

             if (null == container)
             {
                return null;
             }

            return container.chains;
        }
    }
}
