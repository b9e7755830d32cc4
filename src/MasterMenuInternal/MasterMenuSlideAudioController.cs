/*
 * Plays a slide sound whose pitch drifts with every slide, falling 0.03 per left-to-right slide
 * and rising 0.03 per right-to-left slide. For example, two right-to-left slides then one
 * left-to-right slide give a pitch of 1.03. The pitch has no bounds until ResetPitch sets it back
 * to 1.
 */
using UnityEngine;

namespace MasterMenuInternal
{
    public class MasterMenuSlideAudioController : MonoBehaviour
    {
        const float kStep = 0.03f;

        [SerializeField] AudioClip _slideSound      = null;
        [SerializeField] float _volume              = 0.7f;

        UIAudioServer _audioServer                  = null;
        float _pitch;

        public void Init(MasterMenuController owner)
        {
            _audioServer = owner.audioController.server;
            _pitch = 1f;
        }

        /// <summary>
        /// Any other direction value changes nothing and plays no sound.
        /// </summary>
        public void Play(MasterMenuTable.SlideDirection direction)
        {
            switch (direction)
            {
                case MasterMenuTable.SlideDirection.LeftToRight:
                    _pitch -= kStep;
                    PlaySound();
                    break;
                case MasterMenuTable.SlideDirection.RightToLeft:
                    _pitch += kStep;
                    PlaySound();
                    break;
            }
        }

        void PlaySound()
        {
            _audioServer.Play(_slideSound, _volume, _pitch);
        }

        public void ResetPitch()
        {
            _pitch = 1f;
        }
    }
}
