/*
 * Drives a mirage whose crow appears after a delay, plays its move animation and stays active
 * until stopped or until an animator exit state reports the end. Init prepares the hidden
 * instance. Spawn activates it, starts the active coroutine and zooms the camera out. Stop clears
 * the active flag and zooms back in, after which the coroutine resets the animator and hides
 * everything. The wait handle keeps waiting while the active flag is set.
 */
using System.Collections;
using Mirage.CrowInternal;
using DALRITRO.Utilities;
using UnityEngine;

namespace Mirage
{
    public class CrowMirage : BaseMirage
    {
        private static readonly int kMoveTriggerHash = Animator.StringToHash("Move");
        private static readonly int kDefaultStateHash = Animator.StringToHash("Idle");

        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private GameObject _root;

        private CrowMiragePreset _preset;
        private Coroutine _activeCoroutine;
        private bool _isActive;

        protected override BaseMiragePreset basePreset => _preset;

        protected override BaseWait CreateWait() 
            => new Wait(this);

        /// <summary>
        /// Runs whenever the object becomes active, which each Spawn causes, and hands OnEnd to the
        /// animator's exit behaviours again.
        /// </summary>
        private void OnEnable()
        {
            InitStateMachineBehaviours();
        }

        public void Init(CrowMiragePreset preset)
        {
            InitInternal();

            _preset = preset;
            _root.SetActive(false);

            if (_parallaxLayer != null)
            {
                UnitySemiSingleton<BaseRaceManager>.I.cameraParallax.Add(_parallaxLayer);
            }
        }

        public override void Spawn(Vector3 point)
        {
            base.Spawn(point);

            _activeCoroutine = StartCoroutine(ActiveCoroutine());
            ZoomOut();
        }

        public override void Stop()
        {
            _isActive = false;
            ZoomIn();

            base.Stop();
        }

        private IEnumerator ActiveCoroutine()
        {
            // Set before the first yield, so it is already true when Spawn returns and the wait
            // handle blocks at once.
            _isActive = true;
            // With preset defaults this is 0 + 1.5 = 1.5 s, so the crow shows up once the theme
            // fade-out would have finished.
            float fadeOutDelay = _preset.themeFadeOutDelay + _preset.themeFadeOutDuration;
            yield return new WaitForSeconds(fadeOutDelay);

            _animator.SetTrigger(kMoveTriggerHash);
            _root.SetActive(true);

            // Polled each frame; Stop or an animator exit state calling OnEnd ends the loop.
            while (_isActive)
            {
                yield return null;
            }

            // Returns the animator to its idle state so that the next spawn starts from the
            // beginning.
            DALRITRO.Utilities.AnimatorUtility.PlayDefaults(_animator, kDefaultStateHash);
            _gameObject.SetActive(false);
            _root.SetActive(false);
        }

        private void OnEnd() => _isActive = false;

        private void InitStateMachineBehaviours()
        {
            CrowMirageExitMachineStateAnimatorBehaviour[] exitBehaviours 
                = _animator.GetBehaviours<CrowMirageExitMachineStateAnimatorBehaviour>();

            foreach (CrowMirageExitMachineStateAnimatorBehaviour exitBehaviour in exitBehaviours)
            {
                exitBehaviour.Init(OnEnd);
            }
        } 

        protected class Wait : Wait<CrowMirage>
        {
            public Wait(CrowMirage owner) : base(owner) { }

            public override bool keepWaiting => _owner._isActive;
        }
    }
}
