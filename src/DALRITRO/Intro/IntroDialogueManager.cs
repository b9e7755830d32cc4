/*
 * Connects the intro dialogue to its player. Init initializes the player and binds the cricket
 * sound start and stop actions to their intro event names through the event container. Play then
 * runs the configured dialogue. BindEvent lets other code attach further actions to named events
 * on the same player.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DALRITRO.Intro
{
    public class IntroDialogueManager : MonoBehaviour
    {
        [SerializeField] private BaseDialoguePlayer _player;
        [SerializeField] private BaseDialogue _dialogue;
        [SerializeField] private IntroDialogueEventContainer _eventContainer;
        [SerializeField] private AudioSource _cricketSource;

        public void Init()
        {
            _player.Init();

            BindEvent(IntroEventName.PlayCricketSound, PlayCricketSound);
            BindEvent(IntroEventName.StopCricketSound, StopCricketSound);
        }

        public void BindEvent(IntroEventName eventName, UnityAction action)
        {
            _eventContainer.Bind(_player, eventName, action);
        }

        public void Play()
        {
            _player.Play(_dialogue);
        }

        private void PlayCricketSound()
        {
            _cricketSource.Play();
        }

        private void StopCricketSound()
        {
            _cricketSource.Stop();
        }
    }
}
