/*
 * Controls one sleeper figure: state toggles its GameObject, Restore snaps the animator to Idle,
 * and WakeUp plays a sound and fires the WakeUp trigger. Init caches the GameObject, so it must
 * run before state is read or set.
 */
using DALRITRO.Utilities;
using static DALRITRO.Utilities.UnityAutoSingleton;
using UnityEngine;

namespace Quests.SleeperInternal
{
    public class Sleeper : MonoBehaviour
    {
        private static readonly int kWakeUpTriggerHash = Animator.StringToHash("WakeUp");

        private static readonly int kIdleStateHash = Animator.StringToHash("Idle");

        public bool state
        {
            get => _gameObject.activeSelf;
            set => _gameObject.SetActive(value);
        }

        [SerializeField] private Animator _animator;
        [SerializeField] private RandomAudioClipPlayer _audioPlayer;

        private GameObject _gameObject;
        private Transform _transform;

        public void Init()
        {
            _gameObject = gameObject;
        }

        public void Restore()
        {
            _animator.Play(kIdleStateHash);
        }

        public void WakeUp()
        {
            _audioPlayer.Play();
            _animator.SetTrigger(kWakeUpTriggerHash);
        }
    }
}
