/*
 * Drives a radio that a kick toggles. Play and Stop switch its sound and particles on and off.
 * OnKickEvent flips between them and tells DDL_Raimond, which changes its animation to match.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class DDL_Radio : MonoBehaviour
    {
        [SerializeField] private DDL_Raimond _raimond;
        [SerializeField] private AudioSource _source;
        [SerializeField] private ParticleSystem _particles;

        private bool _isPlaying;


        public void Play()
        {
            _isPlaying = true;

            _source.mute = false;
            if (!_source.isPlaying)
            {
                _source.Play();
            }

            if (!_particles.isPlaying)
            {
                _particles.Play(false);
            }
        }

        public void Stop()
        {
            _isPlaying = false;

            // Stop mutes the source rather than stopping it, so the track keeps running. A later
            // Play then resumes it just by unmuting, because isPlaying is still true.
            _source.mute = true;
            _particles.Stop(false);
        }

        public void Hide()
        {
            _isPlaying = false;
            gameObject.SetActive(false);
        }


        public void OnKickEvent()
        {
            if (_isPlaying)
            {
                Stop();
                _raimond.OnRadioOff();
            }
            else
            {
                Play();
                _raimond.OnRadioOn();
            }
        }
    }
}
