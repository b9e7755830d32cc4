/*
 * Abstract Unity component for one band member that switches between a sleep animation with
 * particles and one of three song animation states, with a matching audio clip when one exists. A
 * manager is handed in through Init. GetRandomSongId chooses song ids, and PlaySong can resume
 * audio and animation from given positions. Sleep and PlaySong do nothing while the GameObject is
 * inactive.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    [RequireComponent(typeof(Animator))]
    public abstract class STL_BanjoBandMember : MonoBehaviour
    {
        const int kDefaultAnimatorLayer = 0;
        static readonly int kSleepStateHash = Animator.StringToHash("Sleep");
        /// <summary>
        /// Song ids index both this array and _clips, so id 0 selects the "Song1" state and
        /// _clips[0].
        /// </summary>
        static readonly int[] kHashes = new int[] {
            Animator.StringToHash("Song1"),
            Animator.StringToHash("Song2"),
            Animator.StringToHash("Song3")
        };

        [SerializeField]
        protected Animator _animator;

        [SerializeField]
        protected ParticleSystem _sleepParticleSystem;

        [SerializeField]
        private AudioSource _source;

        [SerializeField]
        private AudioClip[] _clips;

        protected STL_BanjoBandManager _owner;

        protected virtual bool isAvaliable
        {
            get { return gameObject.activeSelf; }
        }

        public static int GetRandomSongId(int except)
        {
            // An out-of-range id such as -1 lets any of the three ids be chosen.
            if (except < 0 || except >= kHashes.Length)
            {
                return kHashes.RandomIndex();
            }
            return kHashes.RandomIndexExcept(except);
        }

        public void Init(STL_BanjoBandManager owner)
        {
            _owner = owner;
        }

        public float GetSongLength(int index)
        {
            // An id with no assigned clip gives a length of 0, for example id 2 when only two
            // clips are set.
            if (index < 0 || index >= _clips.Length)
            {
                return 0f;
            }
            return _clips[index].length;
        }

        public float GetSongPlaybackTime()
        {
            return _source.time;
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

        public void Sleep()
        {
            if (!isAvaliable) return;
            _animator.Play(kSleepStateHash);
            // Advancing the system by its full duration before playing makes the particles appear
            // already under way.
            _sleepParticleSystem.Simulate(_sleepParticleSystem.main.duration, false);
            _sleepParticleSystem.Play(false);
        }

        public void PlaySong(int index, float audioPlaybackTime = 0f, float animationNormalizedTime = 0f)
        {
            if (!isAvaliable) return;
            int hash = kHashes[index];
            _animator.Play(hash, kDefaultAnimatorLayer, animationNormalizedTime);
            _sleepParticleSystem.Stop(false);
            // The animation has already switched at this point, so an id without a clip still
            // animates but plays no audio.
            if (index < 0 || index >= _clips.Length) return;
            _source.clip = _clips[index];
            // The time is set after the clip is assigned because it applies to the current clip.
            _source.time = audioPlaybackTime;
            _source.Play();
        }
    }
}
