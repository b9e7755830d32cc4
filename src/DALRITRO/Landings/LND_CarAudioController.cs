/*
 * Plays and stops the car's horn, repair, ignition and engine sounds. PlayIgnition queues both
 * sounds on the DSP clock: ignition starts kIgnitionDelay seconds ahead and the engine starts
 * exactly when the ignition clip ends. For example, with dspTime 100.0 and a 1.5 s clip, ignition
 * starts at 100.01 and the engine at 101.51.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class LND_CarAudioController : MonoBehaviour
    {
        private const double kIgnitionDelay = 0.01;
        [SerializeField]
        private BaseAudioClipPlayer _hornPlayer = null;
        [SerializeField]
        private AudioSource _repairSource = null;
        [SerializeField]
        private AudioSource _ignitionSource = null;
        [SerializeField]
        private AudioSource _engineSource = null;

        public void PlayHorn() { _hornPlayer.Play(); }
        public void PlayRepair() { _repairSource.Play(); }
        public void StopRepair() {
            // Repair is stopped only when it is actually playing.
            if (_repairSource.isPlaying) {
                _repairSource.StopSoftly(false);
            }
        }
        public void PlayEngine() { _engineSource.Play(); }
        public void StopEngine() { _engineSource.StopSoftly(false); }

        public void PlayIgnition()
        {
            double pointInTime = AudioSettings.dspTime + kIgnitionDelay;
            _ignitionSource.PlayScheduled(pointInTime);

            // Scheduling by clip length instead of waiting for playback to end avoids a gap
            // between the two sounds.
            double engineStartTime = pointInTime + _ignitionSource.clip.length;
            _engineSource.PlayScheduled(engineStartTime);
        }

        public void StopIgnition()
        {
            _ignitionSource.StopSoftly(false);
        }

        /// <summary>
        /// Stops repair, ignition and engine; the horn is left alone.
        /// </summary>
        public void StopAll()
        {
            StopRepair();
            StopIgnition();
            StopEngine();
        }
    }
}
