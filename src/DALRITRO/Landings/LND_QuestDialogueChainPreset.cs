using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    /// <summary>
    /// This preset contains several dialogue settings for particular chapter (quest with dialogues is called chapter).
    /// It helps control which dialogue should appear on particular trial.
    /// It also helps to handle chapters that can't be entered. These chapters are always skips on entered and appears on exit.
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/LND_QuestDialogueChainPreset")]
    public class LND_QuestDialogueChainPreset : ScriptableObject
    {
        // fields
        [SerializeField]
        private QuestNameStableEnum _questName = default;
        [SerializeField]
        private QuestDialogueData _enterDialogue = default;
        [SerializeField]
        private QuestDialogueData _exitDialogue = default;
        [SerializeField]
        private MiddleDialogueList _middleDialogues = default;

        /// <summary>
        /// Unwraps the stable enum field into the runtime QuestName.
        /// </summary>
        public QuestName questName { get { return _questName.value; } }
        public QuestDialogueData enter { get { return _enterDialogue; } }
        public QuestDialogueData exit { get { return _exitDialogue; } }
        /// <summary>
        /// Middle dialogues sit between the enter and exit dialogues of the chain, in array order.
        /// </summary>
        public QuestDialogueData[] middles { get { return _middleDialogues.list; } }

        /// <summary>
        /// Container for dialogue and its trigger mark.
        /// Mark cause appearing corresponding quest dialogue.
        /// </summary>
        [System.Serializable]
        public class QuestDialogueData
        {
            /// <summary>
            /// Number of races needed before the chain moves past this dialogue.
            /// </summary>
            [SerializeField]
            private int _raceCountToNextState = default;
            [SerializeField]
            private BaseDialogue _dialogue = default;

            public int raceCountToNextState { get { return _raceCountToNextState; } }
            public BaseDialogue dialogue { get { return _dialogue; } }
        }

        [System.Serializable]
        public class MiddleDialogueList : CustomPropertyArray<QuestDialogueData>
        {
        }
    }
}
