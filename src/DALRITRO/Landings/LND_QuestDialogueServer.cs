/*
 * Master server that plays quest dialogue chains through whatever bubble sits in the manager's
 * left clue slot. Init builds the chains from the active save slot and captures the general
 * quests. It then cancels every chain if all quests are completed, or otherwise picks the first
 * quest whose chain has a dialogue. Each poll while unlocked with a chain, it fetches the chain's
 * current dialogue and shows the clue, using a separate sprite for repeated dialogue. Hiding the
 * clue plays the dialogue and advances the chain. Selecting or deselecting a main quest clears
 * this state, and selecting one loads that quest's chain.
 */
using System.Collections.Generic;
using System.Linq;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_QuestDialogueServer : LND_BaseDialogueServer
    {
        [SerializeField] private Sprite _normalClueSprite;
        [SerializeField] private Sprite _repeatedClueSprite;

        private bool _isOwningClue;
        /// <summary>
        /// Borrowed from the manager's left slot, not owned by this server.
        /// </summary>
        private ClueSpeechBubble _clue;
        
        private BaseDialogue _dialogue;
        private LND_QuestDialogueChain _chain;
        private Quest[] _quests;
        
        private Dictionary<QuestName, LND_QuestDialogueChain> _chains;
        
        public override bool isMaster => true;

        
        protected override void InitInternal()
        {
            CaptureChains();
            CaptureQuests();
            SetChains();
        }

        private void CaptureChains()
        {
            // Building the chain server loads the presets into the slot's storage again on every
            // Init.
            LND_QuestDialogueChainServer chainServer = new LND_QuestDialogueChainServer(SaveManager.I.activeSlot.questDialogueStorage);
            _chains = chainServer.chains;
        }

        private void CaptureQuests()
        {
            _quests = QuestManager.I.GetQuests(QuestType.General).ToArray();
        }

        private void SetChains()
        {
            if (AreAllQuestsCompleted())
            {
                // An empty quest list counts as all completed, since the loop never runs and the
                // method returns true.
                CancelAllChains();
            }
            else
            {
                SelectChain();
            }
        }

        private bool AreAllQuestsCompleted()
        {
            for (int i = 0, count = _quests.Length; i < count; ++i)
            {
                if (QuestState.Completed != _quests[i].state)
                {
                    return false;
                }
            }

            return true;
        }

        private void SelectChain()
        {
            // The first quest in list order with a non-null dialogue wins, and only its chain is
            // kept. If none matches, _chain stays null and polls return nothing until a main quest
            // is selected.
            for (int i = 0, count = _quests.Length; i < count; ++i)
            {
                Quest quest = _quests[i];
                if (_chains.TryGetValue(quest.questName, out LND_QuestDialogueChain chain))
                {
                    BaseDialogue dialogue = chain.GetDialogue();
                    if (null != dialogue)
                    {
                        _chain = chain;
                        break;
                    }
                }
            }
        }

        private void CancelAllChains()
        {
            for (int i = 0, count = _quests.Length; i < count; ++i)
            {
                if (_chains.TryGetValue(_quests[i].questName, out LND_QuestDialogueChain chain))
                {
                    chain.Cancel();
                }
            }
        }

        private void CancelChainsOfCompletedQuests()
        {
            for (int i = 0, count = _quests.Length; i < count; ++i)
            {
                Quest quest = _quests[i];
                if (QuestState.Completed == quest.state &&
                    _chains.TryGetValue(quest.questName, out LND_QuestDialogueChain chain))
                {
                    chain.Cancel();
                }
            }
        }

        public override void Release()
        {
            HideClue();
        }

        public override BaseDialogue GetDialogue()
        {
            if (!_isUnlocked)
            {
                return null;
            }

            if (_chain == null)
            {
                return null;
            }

            // Fetched again each poll, so the clue follows the chain's current step.
            _dialogue = _chain.GetDialogue();
            if (null != _dialogue)
            {
                ShowClue();
            }

            // Always null; the dialogue starts only when the clue hides.
            return null;
        }

        private void ShowClue()
        {
            if (isLeftClueShown)
            {
                return;
            }

            // Reuses whatever bubble the left slot holds instead of installing its own; with an
            // empty slot nothing is shown.
            _clue = _owner.clue.left;
            if (null == _clue)
            {
                return;
            }
            
            _isOwningClue = true;
            
            // The sprite is changed only for repeated dialogue; the normal sprite is restored when
            // the clue hides.
            if (_chain.isRepeatedDialogue)
            {
                _clue.SetSprite(_repeatedClueSprite);
            }

            _clue.onHide += OnClueSkipped;
            _clue.Show();
        }

        private void HideClue()
        {
            if (_isOwningClue)
            {
                _isOwningClue = false;
                _clue.onHide -= OnClueSkipped;
                _clue.Hide(false);
                // Restored after hiding, so the next show starts from the normal sprite.
                _clue.SetSprite(_normalClueSprite);
            }
        }

        private void OnClueSkipped()
        {
            _isOwningClue = false;
            _clue.SetSprite(_normalClueSprite);
            _clue.onHide -= OnClueSkipped;
            
            // The chain advances only when the manager accepts the play. If it is refused (locked,
            // or a master busy), the step stays and the clue can show again on a later poll.
            if (_owner.PlayDialogue(_dialogue, this))
            {
                _chain.OnDialoguePlay();
            }
        }

        public override void OnDialogueFinished()
        {
            _dialogue = null;
            // Chains belonging to quests that are now completed are cancelled once a dialogue
            // ends.
            CancelChainsOfCompletedQuests();
        }
        
        private void Clear()
        {
            _chain = null;
            _dialogue = null;
            
            HideClue();
        }

        private void OnQuestSelected(Quest quest)
        {
            if (quest.isMain)
            {
                // Clear hides the clue and drops the current chain. The TryGetValue call that
                // follows sets _chain to null when the new quest has no chain, which keeps the
                // server quiet.
                Clear();
                CancelChainsOfCompletedQuests();
                //Load chain for new quest
                _chains.TryGetValue(quest.questName, out _chain);
            }
        }

        private void OnQuestDeselected(Quest quest)
        {
            // Deselecting only clears; no other chain is loaded.
            if (quest.isMain)
            {
                Clear();
            }
        }

        protected override void Subscribe()
        {
            QuestManager.onQuestSelected += OnQuestSelected;
            QuestManager.onQuestDeselected += OnQuestDeselected;
        }

        protected override void Unsubscribe()
        {
            QuestManager.onQuestSelected -= OnQuestSelected;
            QuestManager.onQuestDeselected -= OnQuestDeselected;
        }
    }
}
