/*
 * Runs the airtime TV as an endless alternation of interview and broadcast videos, each drawn from
 * its own shuffled queue. A video either hands over to the other category through an animation
 * event, or, if it has a random length, loops until a timed callback switches categories. Turning
 * the TV off sets a countdown of saves during which it stays off on later loads.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public class RMS_TVAirtime : RMS_TVBase
    {
        private const int kBaseLayer = 0;
        private const int kMinOffCount = 2;
        private const int kMaxOffCount = 6;
        private const float kAudioLengthDefect = 0.01f;

        [SerializeField]
        private RMS_Video[] _interviewVideos = null;
        [SerializeField]
        private RMS_Video[] _broadcastVideos = null;

        private SlotBiomeData.SessionBiomeData.RM.Shop _save = null;

        private Coroutine _playNextCoroutine = null;
        private Queue<RMS_Video> _interviewQueue = null;
        private Queue<RMS_Video> _broadcastQueue = null;

        /// <summary>
        /// The TV turns on by itself on load only after the off countdown has reached zero.
        /// </summary>
        private bool isReady => _save.tvOffCount <= 0;

        public override void Init()
        {
            _save = SaveManager.I.activeSlot.sessionBiomeData.rm.shop;
            _interviewQueue = new Queue<RMS_Video>(_interviewVideos.Length);
            _broadcastQueue = new Queue<RMS_Video>(_broadcastVideos.Length);

            if (isReady)
            {
                TurnOn(true);
            }
        }

        public override void SaveState()
        {
            if (!_isOn)
            {
                _save.tvOffCount--;
            }
        }

        protected override void TurnOn(bool instant)
        {
            base.TurnOn(instant);

            _save.tvOffCount = 0;

            // Whether the TV opens on an interview or a broadcast is chosen at random, and after
            // that the two alternate.
            if (RandomUtility.trueOrFalse) { PlayInterview(); }
            else { PlayBroadcast(); }
        }

        protected override void TurnOff()
        {
            base.TurnOff();
            // Random.Range with ints excludes the maximum, so the TV stays off for 2 to 5 saves.
            _save.tvOffCount = Random.Range(kMinOffCount, kMaxOffCount);
            // Stops any pending timed switch, so a hidden TV does not start another video.
            this.StopCoroutineSafe(ref _playNextCoroutine);
        }

        private void Schedule(Queue<RMS_Video> queue, RMS_Video[] source)
        {
            // A queue is refilled only once it is empty, so every video in a shuffled round plays
            // before the next reshuffle.
            if (0 != queue.Count) { return; }
            source.Shuffle();
            for (int i = 0, count = source.Length; i < count; i++)
            {
                RMS_Video video = source[i];
                queue.Enqueue(video);
                // A follow-up video is queued straight after its parent. For example, a source
                // shuffled to [B, A] where A has a follow-up A2 gives the queue B, A, A2.
                if (null != video.nextVideo)
                {
                    queue.Enqueue(video.nextVideo);
                }
            }
        }

        private void Play(Queue<RMS_Video> queue, RMS_Video[] source, System.Action playNextVideo)
        {
            Schedule(queue, source);
            RMS_Video video = queue.Dequeue();
            float normStartTime = video.normStartTime;
            int hash = video.animatorStateHash;
            _animator.Play(hash, kBaseLayer, normStartTime);

            AudioClip clip = video.audioClip;
            _tvProgramSource.clip = clip;
            float clipLength = clip.length;
            float sourceTime = Mathf.Lerp(0f, clipLength, normStartTime);
            // The audio starts at the same fraction of the clip as the animation. The start is
            // capped just below the clip's end, so a 10 s clip at fraction 1 starts at 9.99 s.
            _tvProgramSource.time = Mathf.Min(sourceTime, clipLength - kAudioLengthDefect);
            _tvProgramSource.loop = video.hasRandomLength;
            _tvProgramSource.Play();

            if (video.hasRandomLength)
            {
                float randomLength = video.randomLength;
                // The coroutine is kept so that TurnOff can cancel the switch to the other
                // category.
                _playNextCoroutine = this.Invoke(playNextVideo, randomLength, false);
            }
        }

        private void PlayInterview()
        {
            Play(_interviewQueue, _interviewVideos, PlayBroadcast);
        }

        private void PlayBroadcast()
        {
            Play(_broadcastQueue, _broadcastVideos, PlayInterview);
        }

        #region AnimationEvents

        /// <summary>
        /// Animation events in the animator call these two methods when a fixed-length video ends,
        /// which keeps the alternation going.
        /// </summary>
        private void AnimEvent_OnInterviewEnd() => PlayBroadcast();

        private void AnimEvent_OnBroadcastEnd() => PlayInterview();

        #endregion AnimationEvents
    }
}
