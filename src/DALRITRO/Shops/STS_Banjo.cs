/*
 * Plays a random banjo chord along with a burst of music-note particles.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public class STS_Banjo : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem _musicNotes = null;
        [SerializeField]
        private AudioSource _source = null;
        [SerializeField]
        private AudioClip[] _chordClips = null;

        private int _lastChordIndex = default;

        public void PlayChord()
        {
            // The previous index is passed to RandomExcept, and the index it reports back is
            // stored for the next call. The stored index starts at 0.
            _source.clip = _chordClips.RandomExcept(_lastChordIndex, out _lastChordIndex);
            _source.Play();
            _musicNotes.Play(false);
        }
    }
}
