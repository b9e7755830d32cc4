/*
 * Banjo band member that can leave the band to talk: Couch marks it as talking, stops its sleep
 * particles and plays the couch state, and Wake plays the wake state and later calls back through
 * an animation event. While talking it is unavailable to the band and its kick event plays no talk
 * sound.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class STL_Fox : STL_BanjoBandMember
    {
        protected override bool isAvaliable
        {
            get
            {
                return base.isAvaliable && !_isTalking;
            }
        }

        [SerializeField] BaseAudioClipPlayer _talkPlayer = default;

        private static readonly int kCouchStateHash     = Animator.StringToHash("Couch");
        private static readonly int kWakeStateHash      = Animator.StringToHash("Wake");

        private event System.Action _onWoke = default;

        private bool _isTalking = false;

        public void Couch()
        {
            _isTalking = true;
            // Only the parent particle system stops, not its children.
            _sleepParticleSystem.Stop(withChildren: false);
            _animator.Play(kCouchStateHash);
        }

        public void Wake(System.Action onWoke)
        {
            // Replaces any earlier callback; AnimEvent_FoxWoke invokes it when the wake animation
            // reaches its event.
            _onWoke = onWoke;
            _animator.Play(kWakeStateHash);
        }

        /// <summary>
        /// Animation event. (Banjo)
        /// </summary>
        public void OnKickEvent()
        {
            switch(_owner.state)
            {
                case STL_BanjoBandState.Sleep:
                {
                    if(_isTalking)
                    {
                        return;
                    }
                    _talkPlayer.Play();
                    break;
                }
            }
        }

        /// <summary>
        /// Animation event. (Wake)
        /// </summary>
        private void AnimEvent_FoxWoke()
        {
            _onWoke.InvokeSafe();
        }
    }
}
