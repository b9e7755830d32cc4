/*
 * Runs a frozen-frog obstacle that is freed by the vehicle's flamethrower. At instantiation it
 * caches that modificator, throwing if the vehicle lacks one, and wires the flame trigger. A flame
 * hit disarms the trigger and calls Perform, which plays the audio and the Free animation and
 * reports the pass. The pass trigger records on enter whether the flamethrower is in use. On exit,
 * if the pass state is still Ignored, it sets Success or Failure from that record and forwards the
 * exit to the base.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests
{
    public class FrogQuest : BaseQuestObstacle
    {
        static readonly int kIdleStateHash = Animator.StringToHash("Idle");
        static readonly int kFreeStateHash = Animator.StringToHash("Free");

        [SerializeField] Animator     _animator    = null;
        [SerializeField] FrogFlameTrigger _trigger = null;
        [SerializeField] AudioSource  _meltAudio   = null;
        [SerializeField] BaseAudioClipPlayer _frogAudio = null;
        [SerializeField] FrogPreset   _preset      = null;

        private GameObject _gameObject;
        private FlamethrowerModificator _flamethrower;
        private bool _isFlamethrowerUsed;

        public override QuestName questName => QuestName.GF_Frogs;

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            _gameObject = gameObject;
            _trigger.Init(OnFlameTrigger);
            GetFlamethrower();
        }

        public override void OnSpawn(Vector2 point)
        {
            // The offset is applied before base.OnSpawn, so the base places the frog at the
            // shifted point.
            point += _preset.offset;
            base.OnSpawn(point);
            _trigger.state = true;
            _isFlamethrowerUsed = false;
        }

        public override void OnPop()
        {
            base.OnPop();
            _gameObject.SetActive(true);
        }

        public override void OnPush()
        {
            base.OnPush();

            _animator.PlayDefaults(kIdleStateHash);
            _gameObject.SetActive(false);
        }

        public override void OnPassTrigger(ObstaclePassTriggerState state)
        {
            switch (state)
            {
                case ObstaclePassTriggerState.Enter:
                    // This is a snapshot taken on enter; flamethrower use after entering does not
                    // change the result.
                    _isFlamethrowerUsed = _flamethrower.isUsed;
                    break;

                case ObstaclePassTriggerState.Exit:
                    // Any state other than Ignored leaves the exit unhandled and not forwarded.
                    if (_passState == QuestObstaclePassState.Ignored)
                    {
                        _passState = _isFlamethrowerUsed ? QuestObstaclePassState.Success : QuestObstaclePassState.Failure;
                        base.OnPassTrigger(state);
                    }
                    break;
            }
        }

        private void OnFlameTrigger()
        {
            // Disarming first keeps a second flame hit from calling Perform again.
            _trigger.state = false;
            Perform();
        }

        private void GetFlamethrower()
        {
            var vehicle = UnitySemiSingleton<BaseRaceManager>.I.vehicle;
            _flamethrower = vehicle.modificatorController.GetModificator(ModificatorName.Flamethrower) as FlamethrowerModificator;
            ThrowIf.Object.IsNull(_flamethrower, "Can't find Flamethrower in current vehicle!");
        }

        /// <summary>
        /// The pass is reported here directly, rather than waiting for the pass trigger's exit.
        /// </summary>
        public override void Perform()
        {
            base.Perform();

            _meltAudio.Play();
            _frogAudio.Play();
            _animator.Play(kFreeStateHash);

            QuestObstaclePassInformer.InformOnPass(this);
        }        
    }
}
