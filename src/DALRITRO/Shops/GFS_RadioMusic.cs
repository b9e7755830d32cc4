/*
 * Keeps the music radio's track sounding as if it ran on while the player was away. When SaveState
 * runs, it stores the playback sample and the real time. On the next Init, the start position is
 * moved forward by the time that has passed. Muting sets a countdown of saves, and the radio comes
 * back muted until that countdown reaches zero.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public class GFS_RadioMusic : GFS_RadioBase
    {
        private const int kMinOffCount = 2;
        private const int kMaxOffCount = 6;

        private const float kMinNormPlaybackTime = 0.2f;
        private const float kMaxNormPlaybackTime = 0.8f;

        [SerializeField]
        private ParticleSystem _particles = null;

        private SlotBiomeData.SessionBiomeData.GF.Shop _save = null;

        /// <summary>
        /// The radio is ready, and starts audible, once the mute countdown has reached zero.
        /// </summary>
        private bool isReady => _save.offCount <= 0;

        public override void Init()
        {
            InitInternal();
        }

        private void InitInternal()
        {
            _save = SaveManager.I.activeSlot.sessionBiomeData.gf.shop;
            if (isReady)
            {
                // The particles are advanced by one full duration before Play, so the notes appear
                // already flowing instead of starting from nothing.
                _particles.Simulate(_particles.main.duration, false);
                _particles.Play(false);
            }
            else
            {
                _radioSource.mute = true;
            }

            int samples = GetSamples();
            _radioSource.timeSamples = samples;
            _radioSource.Play();
        }

        public override void ToggleState()
        {
            _toggleSource.Play();

            if (_radioSource.mute)
            {
                _radioSource.mute = false;
                _particles.Play(false);
                _save.offCount = 0;
            }
            else
            {
                _radioSource.mute = true;
                _particles.Stop(false);
                // Random.Range with ints excludes the maximum, so the count is 2 to 5. For
                // example, 3 drops to 2 when this scene is left, and the radio then starts muted
                // on two more visits.
                _save.offCount = Random.Range(kMinOffCount, kMaxOffCount);
            }
        }

        public override void SaveState()
        {
            _save.leaveScenePlaybackSamplesCount = _radioSource.timeSamples;
            _save.leaveSceneTime = Time.realtimeSinceStartup;

            if (_save.offCount > 0)
            {
                _save.offCount--;
            }
        }

        private int GetSamples()
        {
            float leaveSceneTime = _save.leaveSceneTime;
            int maxSamples = _radioSource.clip.samples;

            float normPlaybackTime;
            // A zero leave time means nothing has been saved yet, so playback starts at a random
            // point between 20% and 80% of the clip. For example, 0.5 of 1,000,000 samples gives
            // 500,000.
            if (0f == leaveSceneTime)
            {
                normPlaybackTime = Random.Range(kMinNormPlaybackTime, kMaxNormPlaybackTime);
                var startSamples = (int)(maxSamples * normPlaybackTime);
                return startSamples;
            }

            float elapsedTime = Time.realtimeSinceStartup - leaveSceneTime;
            var elapsedSamples = (int)(_radioSource.clip.frequency * elapsedTime);
            // Wraps around the clip. For example, with 100,000 saved samples, a 44,100 Hz clip and
            // 10 s away, the position is 100,000 + 441,000 = 541,000, and modulo 500,000 samples
            // that gives 41,000.
            return (_save.leaveScenePlaybackSamplesCount + elapsedSamples) % maxSamples;
        }
    }
}
