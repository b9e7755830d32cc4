/*
 * Sets up the wolf's stay scene when the dialogue manager initializes it: registers its speaker
 * with the player, puts its clue bubble in the left clue slot and shows its root object.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class NFL_WolfStay : NFL_BaseWolf
    {
        [SerializeField]
        private GameObject _root;

        [SerializeField]
        private Speaker _speaker;

        [SerializeField]
        private ClueSpeechBubble _clue;

        public override void Init(LND_DialogueManager dialogueManager)
        {
            dialogueManager.player.AddSpeaker(_speaker);
            dialogueManager.clue.left = _clue;
            _root.SetActive(true);
        }
    }
}
