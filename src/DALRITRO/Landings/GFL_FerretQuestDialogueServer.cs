/*
 * Keeps per-quest ferret dialogue progress in the save slot's ferret dialogue storage, and gives
 * the pet-quest base server its availability checks and state changes. InitInternal captures the
 * storage and snapshots its keys before calling the base init, so both are ready when the base
 * runs. The single-quest operations ignore NONE and any quest missing from the map. The bulk
 * operations walk the key snapshot. Selecting marks a quest Selected, completing marks it
 * Completed, and cancelling turns Selected entries back into New.
 */
using UnityEngine;
using UnityEngine.Events;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class GFL_FerretQuestDialogueServer : LND_PetQuestDialogueServer
    {
        private QuestName[] _keys;
        private GFL_FerretDialogueStorage _storage;
        
        protected override void InitInternal()
        {
            CaptureStorage();
            // Keys can only be read once the storage has been captured.
            CaptureKeys();
            base.InitInternal();
        }

        private void CaptureStorage()
        {
            _storage = SaveManager.I.activeSlot.ferretDialogueStorage;
        }

        private void CaptureKeys()
        {
            int i = 0;
            // The keys are copied into an array so that the bulk loops write map entries without
            // enumerating the map at the same time. A quest added to the map after init is not in
            // the snapshot.
            _keys = new QuestName[_storage.stateMap.Count];
            foreach (var key in _storage.stateMap.Keys)
            {
                _keys[i++] = key.value;
            }
        }

        protected override bool IsDialogueAvailable(QuestName questName)
        {
            // NONE never counts as a dialogue, even if it appears in the map.
            if (QuestName.NONE == questName)
            {
                return false;
            }
            if (!_storage.stateMap.TryGetValue(questName, out var state))
            {
                return false;
            }
            // Any state other than Completed counts as available, including Selected.
            return LND_PetDialogueState.Completed != state.value;
        }

        protected override void SelectDialogue(QuestName questName)
        {
            if (QuestName.NONE == questName)
            {
                return;
            }
            if (!_storage.stateMap.TryGetValue(questName, out var state))
            {
                return;
            }
            // The entry is overwritten only for a quest already in the map, so this never adds a
            // key.
            _storage.stateMap[questName] = LND_PetDialogueState.Selected;
        }

        protected override void CompleteDialogue(QuestName questName)
        {
            if (QuestName.NONE == questName)
            {
                return;
            }
            if (!_storage.stateMap.TryGetValue(questName, out var state))
            {
                return;
            }
            // Like SelectDialogue, this skips unknown quests instead of adding them.
            _storage.stateMap[questName] = LND_PetDialogueState.Completed;
        }

        protected override void CompleteAllDialogues()
        {
            for (int i = 0, iEnd = _keys.Length; i < iEnd; ++i)
            {
                QuestName key = _keys[i];
                // Every snapshotted quest is marked Completed, whatever its current state.
                _storage.stateMap[key] = LND_PetDialogueState.Completed;
            }
        }

        protected override void CancelSelectedDialogues()
        {
            for (int i = 0, iEnd = _keys.Length; i < iEnd; ++i)
            {
                QuestName key = _keys[i];
                // Only Selected entries go back to New. Completed entries stay completed, and a
                // cancelled quest becomes selectable again.
                if (LND_PetDialogueState.Selected == _storage.stateMap[key])
                {
                    _storage.stateMap[key] = LND_PetDialogueState.New;
                }
            }
        }
    }
}
