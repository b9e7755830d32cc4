/*
 * Non-master server that plays ambient dialogues at random intervals. It cycles Idle, Delay,
 * Ready, Going. A poll while Idle starts a coroutine that waits a random time from the range and
 * then marks Ready. The next poll returns the next dialogue and marks Going until the dialogue
 * finishes or the server is released. The pool is the usual dialogues plus those for the current
 * main quest. It is rebuilt lazily after quest selection changes, shuffled, walked in order, and
 * reshuffled each time it wraps. Any other server's dialogue start releases it.
 */
using System.Collections;
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DALRITRO.Landings
{
    public class LND_RandomDialogueServer : LND_BaseDialogueServer
    {
        /// <summary>
        /// Seconds between dialogues; defaults to 16 to 22.
        /// </summary>
        [SerializeField] private FloatRange _nextDialogueDelayRange = new FloatRange(16f, 22f);
        
        /// <summary>
        /// Starts at -1, so the first pre-increment yields index 0.
        /// </summary>
        private int _index;
        /// <summary>
        /// Set by quest events and acted on at the next poll.
        /// </summary>
        private bool _isDirty;
        private State _state;
        private Coroutine _idleCoroutine;
        
        private BaseDialogue _dialogue;
        private List<BaseDialogue> _currentDialogues;
        
        [SerializeField] private List<BaseDialogue> _usualDialogues;
        [SerializeField] private QuestRandomDialogueContainer _questDialogueContainer;
        
        /// <summary>
        /// Null when there is no main quest or the container has no entry for it.
        /// </summary>
        private BaseDialogue[] questDialogues
        {
            get
            {
                BaseDialogue[] dialogues = null;
                
                Quest quest = QuestManager.I.mainQuest;
                if (quest)
                {
                    _questDialogueContainer.TryGet(quest.questName, ref dialogues);
                }

                return dialogues;
            }
        }
        
        public override bool isMaster => false;

        private BaseDialogue nextDialogue
        {
            get
            {
                // Example: count 3 with _index 2, so the increment gives 3, which wraps to 0,
                // reshuffles and returns the new first entry. With a single dialogue, the index is
                // left untouched.
                int count = _currentDialogues.Count;
                if (count == 0)
                {
                    return null;
                }

                if (1 == count)
                {
                    return _currentDialogues[0];
                }
                
                if (++_index == count)
                {
                    _index = 0;
                    _currentDialogues.Shuffle();
                    SwapFirstDialogueIfRepeated();
                }
                return _currentDialogues[_index];
            }
        }
        
        protected override void InitInternal()
        {
            // Reset here as well as in FillDialogueList, before the first rebuild runs.
            _index = -1;
            _isDirty = true;
            _state = State.Idle;
            _currentDialogues = new List<BaseDialogue>();

            FillDialogueList();
        }
        
        private void FillDialogueList()
        {
            if (!_isDirty)
            {
                return;
            }

            _isDirty = false;

            _index = -1;
            // Rebuilds with the usual dialogues first and the quest dialogues after, then shuffles
            // the whole list.
            ICollectionUtility.ClearIfNotEmpty(_currentDialogues);
            AddCurrentDialogues(_usualDialogues);
            AddCurrentDialogues(questDialogues);
            _currentDialogues.Shuffle();
            SwapFirstDialogueIfRepeated();
        }

        private void AddCurrentDialogues(IEnumerable<BaseDialogue> dialogues)
        {
            if (dialogues != null)
            {
                _currentDialogues.AddRange(dialogues);
            }
        }

        private void SwapFirstDialogueIfRepeated()
        {
            if (null == _dialogue)
            {
                return;
            }

            int count = _currentDialogues.Count;
            if (count < 2)
            {
                return;
            }
            // Instance IDs compare object identity, not content.
            int repeatedDialogueId = _dialogue.GetInstanceID();
            int firstDialogueId = _currentDialogues[0].GetInstanceID();
            if (repeatedDialogueId == firstDialogueId)
            {
                // The integer overload excludes the upper bound, so the index is 1 to count - 1
                // and never 0. Example: count 4 gives 1, 2 or 3.
                int index = Random.Range(1, count);
                _currentDialogues.Swap(0, index);
            }
        }

        public void AddUsualDialogues(IEnumerable<BaseDialogue> dialogues)
        {
            // Added dialogues reach the pool only at the next rebuild, which happens after a quest
            // event marks the list dirty.
            _usualDialogues.AddRange(dialogues);
        }
        
        public override void Release()
        {
            _dialogue = null;
            _state = State.Idle;
            // Stopping the pending delay keeps the coroutine from setting Ready after the release.
            StopIdleCoroutine();
        }
    
        public override void OnAnotherServerDialogueStart(bool byMasterServer)
        {
            // Releases on any start, not only a master's, since a non-master server never takes
            // priority.
            Release();
        }

        public override BaseDialogue GetDialogue()
        {
            if (!_isUnlocked)
            {
                return null;
            }
            
            // Stays quiet while a clue occupies the left slot.
            if (isLeftClueShown)
            {
                return null;
            }
        
            FillDialogueList();

            if (_currentDialogues.Count == 0)
            {
                return null;
            }
        
            if (State.Idle == _state)
            {
                // StartCoroutine runs SetDelay up to its first yield at once, so the state is
                // Delay before this returns, and no second delay starts on the next poll.
                StartIdleCoroutine();
            }
            else if (State.Ready == _state)
            {
                // While Going, polls return null until a finish or release resets the state to
                // Idle.
                _state = State.Going;
                _dialogue = nextDialogue;
                return _dialogue;
            }

            return null;
        }

        public override void OnDialogueFinished()
        {
            _dialogue = null;
            _state = State.Idle;
        }
    
        private void StartIdleCoroutine()
        {
            _idleCoroutine = StartCoroutine(SetDelay());
        }
    
        private void StopIdleCoroutine()
        {
            CoroutineUtility.StopCoroutineSafe(this, ref _idleCoroutine);
        }

        private IEnumerator SetDelay()
        {
            _state = State.Delay;

            yield return new WaitForSeconds(_nextDialogueDelayRange.Random());
        
            _state = State.Ready;
        }

        private void OnQuestSelected(Quest quest)
        {
            // Only marks the list dirty; the rebuild waits for the next GetDialogue.
            _isDirty = true;
        }
    
        private void OnQuestDeselected(Quest quest)
        {
            _isDirty = true;
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            QuestManager.onQuestSelected += OnQuestSelected;
            QuestManager.onQuestDeselected += OnQuestDeselected;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            QuestManager.onQuestSelected -= OnQuestSelected;
            QuestManager.onQuestDeselected -= OnQuestDeselected;
        }

        private enum State
        {
            Idle, Delay, Ready, Going
        }
    }
}
