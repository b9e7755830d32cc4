/*
 * Holds the two shared clue bubble slots, left and right, that dialogue servers claim. Setting a
 * slot initializes the bubble put there. Init initializes both configured bubbles, and null slots
 * are skipped.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_ClueManager : MonoBehaviour
    {
        [SerializeField] private ClueSpeechBubble _leftClue;
        [SerializeField] private ClueSpeechBubble _rightClue;
    
        public ClueSpeechBubble left
        {
            get => _leftClue;
            set
            {
                // Init runs on every assignment, even when the same bubble is set again.
                _leftClue = value;
                InitClue(value);
            }
        }
        public ClueSpeechBubble right
        {
            get => _rightClue;
            set
            {
                _rightClue = value;
                InitClue(value);
            }
        }

        public void Init()
        {
            InitClue(_leftClue);
            InitClue(_rightClue);
        }

        private void InitClue(ClueSpeechBubble clue)
        {
            if (null != clue)
            {
                clue.Init();
            }
        }
    }
}
