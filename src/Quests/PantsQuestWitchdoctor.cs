/*
 * Drives the witchdoctor's Animator and audio. On Start it finds the singing and drumming state
 * behaviours by name. Their enter and exit callbacks then fade the matching audio in or out, and
 * start or stop the pants, mushroom and stick dancing. The public methods fire animator triggers;
 * StopSigning also starts blink and expression coroutines that fire at random intervals.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests
{
    public class PantsQuestWitchdoctor : MonoBehaviour
    {
        private const float kAudioFadeDuration = 0.1f;
    
        /// <summary>
        /// Parameter hashes are computed once and shared by all instances.
        /// </summary>
        private static readonly int kAlterBoolHash = Animator.StringToHash("Alter");
        private static readonly int kWildTriggerHash = Animator.StringToHash("Wild");
        private static readonly int kBlinkTriggerHash = Animator.StringToHash("Blink");
        private static readonly int kRelaxTriggerHash = Animator.StringToHash("Relax");
        private static readonly int kPositionDrumTriggerHash = Animator.StringToHash("PositionDrum");
        private static readonly int kReceiveDrumTriggerHash = Animator.StringToHash("ReceiveDrum");
        private static readonly int kStopSingingTriggerHash = Animator.StringToHash("StopSinging");
        private static readonly int kStartStickDancingTriggerHash = Animator.StringToHash("StartStickDancing");
        private static readonly int kStopStickDancingTriggerHash = Animator.StringToHash("StopStickDancing");
  
        /// <summary>
        /// Matched against each EnterExitStateAnimatorBehaviour's behaviourName in
        /// InitStateBehaviours.
        /// </summary>
        private const string kSingingBehaviourName = "SingEnterExit";
        private const string kPlayingDrumStateBehaviourName = "DrumEnterExit";

        [SerializeField] private PantsQuestPants _pants;
        [SerializeField] private Animator _animator;
        [SerializeField] private AudioSource _singAudio;
        [SerializeField] private AudioSource _drumAudio;
        /// <summary>
        /// Ranges in seconds; a new random wait is drawn from them for every blink or expression
        /// change.
        /// </summary>
        [SerializeField] private FloatRange _blinkPeriod = new FloatRange(0.5f, 2.0f);
        [SerializeField] private FloatRange _mimicPeriod = new FloatRange(2.0f, 5.0f);
        
        [SerializeField] private MushroomDanceSharedData _mushroomSharedData;

        private Coroutine _blinkCoroutine;
        private Coroutine _mimicCoroutine;
        private bool _isAlter;

        #region Unity events
        private void Start()
        {
            InitStateBehaviours();
        }
        #endregion
        /// <summary>
        /// StartFaceCoroutines stops any running face coroutines first, so repeated calls do not
        /// stack them.
        /// </summary>
        public void StopSigning()
        {
            _animator.SetTrigger(kStopSingingTriggerHash);
            StartFaceCoroutines();
        }

        public void GetAngry()
        {
            _animator.SetTrigger(kWildTriggerHash);
        }

        public void GetRelaxed()
        {
            _animator.SetTrigger(kRelaxTriggerHash);
        }

        public void ReceiveDrum()
        {
            _animator.SetTrigger(kReceiveDrumTriggerHash);
        }

        public void PositionDrum()
        {
            _animator.SetTrigger(kPositionDrumTriggerHash);
        }
        private void InitStateBehaviours()
        {
            var behaviours = _animator.GetBehaviours<EnterExitStateAnimatorBehaviour>();
            int count = behaviours.Length;
            for (int i = 0; i < count; i++)
            {
                var behaviour = behaviours[i];
                // Behaviours with any other name are left uninitialised.
                switch (behaviour.behaviourName)
                {
                    case kSingingBehaviourName:
                        behaviour.Init(OnSingingEnter, OnSingingExit );
                        break;
                    case kPlayingDrumStateBehaviourName:
                        behaviour.Init(OnDrummingEnter, OnDrummingExit);
                        break;
                }
            }
        }

        private void StartFaceCoroutines()
        {
            StopFaceCoroutines();
            _blinkCoroutine = StartCoroutine(BlinkCoroutine());
            _mimicCoroutine = StartCoroutine(MimicCoroutine());
        }
        private void StopFaceCoroutines()
        {
            CoroutineUtility.StopCoroutineSafe(this, ref _blinkCoroutine);
            CoroutineUtility.StopCoroutineSafe(this, ref _mimicCoroutine);
        }

        /// <summary>
        /// Runs until stopped by StopFaceCoroutines or by the object being disabled.
        /// </summary>
        private IEnumerator BlinkCoroutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(_blinkPeriod.Random());
                _animator.SetTrigger(kBlinkTriggerHash);
            }
        }

        /// <summary>
        /// Flips the Alter bool after each random wait, so the animator alternates between its two
        /// Alter states.
        /// </summary>
        private IEnumerator MimicCoroutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(_mimicPeriod.Random());
                _isAlter = !_isAlter;
                _animator.SetBool(kAlterBoolHash, _isAlter);
            }
        }

        private void OnSingingEnter()
        {
            AudioSourceUtility.FadeInToSourceVolume(_singAudio, kAudioFadeDuration);
        }

        /// <summary>
        /// Leaving the singing state also stops the pants, mushroom and stick dancing, as leaving
        /// the drumming state does.
        /// </summary>
        private void OnSingingExit()
        {
            _pants.StopDancing();
            _mushroomSharedData.StopDancing();
            _animator.SetTrigger(kStopStickDancingTriggerHash);
            AudioSourceUtility.FadeOut(_singAudio, kAudioFadeDuration);
        }

        /// <summary>
        /// Dancing starts only when the drumming state is entered, together with the drum audio
        /// fade-in.
        /// </summary>
        private void OnDrummingEnter()
        {
            _pants.StartDancing();
            _mushroomSharedData.StartDancing();
            _animator.SetTrigger(kStartStickDancingTriggerHash);
            AudioSourceUtility.FadeInToSourceVolume(_drumAudio, kAudioFadeDuration);
        }

        private void OnDrummingExit()
        {
            _pants.StopDancing();
            _mushroomSharedData.StopDancing();
            _animator.SetTrigger(kStopStickDancingTriggerHash);
            AudioSourceUtility.FadeOut(_drumAudio, kAudioFadeDuration);
        }
    }
}
