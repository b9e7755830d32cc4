/*
 * Runs the crow's horn tutorial in the sleeper quest. Show activates the crow's objects and
 * registers its speaker and dialogue events with the race dialogue player. The handler exposed as
 * onSleeperTrigger starts a coroutine that pauses the game, plays the crow dialogue, and waits
 * first for Callback_WaitHorn and then for the vehicle's horn. Chu's speech bubble uses unscaled
 * animation and the unscaled mixer group for the duration and is restored afterward. When it
 * finishes, the speaker is removed, the crow is hidden, the game unpauses and the tutorial is
 * marked complete in the active save slot.
 */
using DG.Tweening;
using System;
using System.Collections;
using static DALRITRO.Utilities.UnityAutoSingleton;
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.SleeperInternal.Crow
{
    public class CrowTutorial : MonoBehaviour
    {
        public Action onSleeperTrigger => OnSleeperTrigger;

        [SerializeField] private SleeperQuestSharedData _sharedData;

        [Space(20f)]

        [SerializeField] private GameObject _crow;
        [SerializeField] private GameObject _crowSpeechBubble;
        [SerializeField] private Speaker _crowSpeaker;
        [SerializeField] private UnityEngine.Audio.AudioMixerGroup _unscaledMixerGroup;
        [SerializeField] private BaseTip _usualCrowTip;
        [SerializeField] private CrowImageTip _specialCrowTip;
        [SerializeField] private BaseDialogue _dialogue;
        [SerializeField] private BaseDialogEventBindingList _eventBindings;

        private Speaker _chuSpeaker;
        private Animator _chuSpeechBubbleAnimator;
        private AudioSource _chuSpeakerAudioSource;
        private AnimatorUpdateMode _initialChuSpeechBubbleAnimatorMode;
        private UnityEngine.Audio.AudioMixerGroup _initialChuSpeechBubbleAudioMixerGroup;

        private RaceDialoguePlayer _dialoguePlayer;

        /// <summary>
        /// Set by Callback_WaitHorn. The horn is only listened for after this becomes true.
        /// </summary>
        private bool _isWaitingHorn;

        public void Show()
        {
            gameObject.SetActive( true );
            _crowSpeechBubble.SetActive( true );

            Init();
        }

        private void Hide()
        {
            gameObject.SetActive( false );
            _crowSpeechBubble.SetActive( false );
        }

        private void Init()
        {
            // _dialoguePlayer is assigned only here, so Show must run before the sleeper trigger
            // starts the tutorial.
            _dialoguePlayer = UnitySemiSingleton<BaseRaceManager>.I.dialoguePlayer;

            _dialoguePlayer.AddSpeaker(_crowSpeaker);
            _dialoguePlayer.BindEvents(_eventBindings);
        }

        private void OnSleeperTrigger()
        {
            StartCoroutine( TutorialCoroutine() );
        }

        private IEnumerator TutorialCoroutine()
        {
            BaseRaceManager raceManager = UnitySemiSingleton<BaseRaceManager>.I;
            BaseVehicleController vehicle = raceManager.vehicle;

            // Order matters: the components must be fetched before their settings are saved and
            // replaced, and the saved values are what RestoreChuSpeechbubble puts back.
            GetChuSpeechBubbleComponents();
            ModifyChuSpeechbubble();
            Pause();

            _dialoguePlayer.Stop();
            _dialoguePlayer.Play( _dialogue );

            _crow.SetActive( true );

            while(!_isWaitingHorn)
            {
                yield return null;
            }

            // Set before the horn wait, so a horn press that ends the wait already finds
            // canBeAwaken true.
            _sharedData.canBeAwaken = true;

            // The using block removes the onHornUse handler once the wait finishes, so the vehicle
            // keeps no reference to the instruction.
            using(var wait = new WaitHornUse( vehicle ))
            {
                yield return wait;
            }

            _dialoguePlayer.Stop();
            _dialoguePlayer.RemoveSpeaker( _crowSpeaker );
            Hide();
            Unpause();
            RestoreChuSpeechbubble();

            // Completion is recorded in the active slot's biome data after the game is unpaused.
            UnityAutoSingleton<SaveManager, ImmortalAspect>.I
                                                           .activeSlot.persistentBiomeData.wf.race.sleeperTutorialComplete = true;
        }

        private void GetChuSpeechBubbleComponents()
        {
            _chuSpeaker = _dialoguePlayer.GetSpeaker(SpeakerName.Chu);
            _chuSpeechBubbleAnimator = _chuSpeaker.speechBubble.GetComponent<Animator>();
            _chuSpeakerAudioSource = _chuSpeaker.audioSource;
        }

        private void ModifyChuSpeechbubble()
        {
            // The initial values are saved so RestoreChuSpeechbubble can put back exactly what was
            // there.
            _initialChuSpeechBubbleAnimatorMode = _chuSpeechBubbleAnimator.updateMode;
            // UnscaledTime lets the bubble animate independently of Time.timeScale, which matches
            // the unscaled mixer group used for its voice.
            _chuSpeechBubbleAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;

            _initialChuSpeechBubbleAudioMixerGroup = _chuSpeakerAudioSource.outputAudioMixerGroup;
            _chuSpeakerAudioSource.outputAudioMixerGroup = _unscaledMixerGroup;
        }

        private void RestoreChuSpeechbubble()
        {
            _chuSpeechBubbleAnimator.updateMode = _initialChuSpeechBubbleAnimatorMode;
            _chuSpeakerAudioSource.outputAudioMixerGroup = _initialChuSpeechBubbleAudioMixerGroup;
        }

        public void Callback_WaitHorn()
        {
            _isWaitingHorn = true;
        }

        public void Callback_ShowUsualTip()
        {
            _usualCrowTip.Enable( true );
        }

        public void Callback_HideUsualTip()
        {
            _usualCrowTip.Enable( false );
        }

        public void Callback_ShowSpecialTip()
        {
            _specialCrowTip.Enable( true );
        }

        public void Callback_HideSpecialTip()
        {
            _specialCrowTip.Enable( false );
        }

        /// <summary>
        /// Hides the inventory UI, pauses time and locks the master menu; Unpause reverses each
        /// step in the same order.
        /// </summary>
        private void Pause()
        {
            UnitySemiSingleton<BaseRaceManager>.I.uiController.HideInventoryOnly( false );
            UnityAutoSingleton<TimeManager, ImmortalAspect>.I.Pause();
            UnityAutoSingleton<MasterMenu, ImmortalAspect, MasterMenu.ResourceAspect>.I.Lock();
        }

        private void Unpause()
        {
            UnitySemiSingleton<BaseRaceManager>.I.uiController.ShowInventoryOnly( false );
            UnityAutoSingleton<TimeManager, ImmortalAspect>.I.Unpause();
            UnityAutoSingleton<MasterMenu, ImmortalAspect, MasterMenu.ResourceAspect>.I.Unlock();
        }

        /// <summary>
        /// Custom yield that keeps the coroutine waiting until the vehicle raises onHornUse.
        /// Subscription starts in the constructor, so the instance must be disposed to detach.
        /// </summary>
        protected class WaitHornUse : CustomYieldInstruction, IDisposable
        {
            public WaitHornUse(BaseVehicleController vehicle)
            {
                _vehicle = vehicle;
                _vehicle.onHornUse += OnHornUse;
            }

            public void Dispose()
            {
                _vehicle.onHornUse -= OnHornUse;
            }

            public override bool keepWaiting => !_isUsed;

            private bool _isUsed;
            private BaseVehicleController _vehicle;

            private void OnHornUse()
            {
                _isUsed = true;
            }
        }
    }
}
