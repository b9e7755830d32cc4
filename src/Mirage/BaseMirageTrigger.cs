using System;
using DALRITRO.Utilities;

namespace Mirage
{
    /// <summary>
    /// Base class for <see href="BaseMirageController"/> triggers.
    /// </summary>
    /// <remarks>
    /// Class provides basic triggering mechanism mirage should happen
    /// after specified quest and the amount of obstacles is passed.
    /// </remarks>
    public abstract class BaseMirageTrigger : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Kept above zero by the Range, so at least one done step is always needed. With 7 steps
        /// and ratio 0.5 it needs ceil(3.5) = 4 done steps.
        /// </summary>
        [UnityEngine.SerializeField, UnityEngine.Range(0.0001f, 1f), 
            UnityEngine.Tooltip("Required ratio of done quest steps before mirage can happen")]
        protected float _questCompletionRatio = 0.5f;
        /// <summary>
        /// Set only when the trigger fires while the vehicle is alive, and cleared by Clear.
        /// </summary>
        protected bool _hasTriggered;
        protected Action _onTrigger;
        protected MirageStorage _storage;
        protected int _requiredPassedObstacles;
        /// <summary>
        /// Moves only forward, from AwaitingQuest to AwaitingObstacle to Done. Clear does not reset
        /// it.
        /// </summary>
        private State _state;

        /// <summary>
        /// Gets a flag indicating whether mirage can be triggered.
        /// </summary>
        /// <value>True if conditions is met, otherwise false.</value>
        public virtual bool isPossible => IsNotYetUsed();
        /// <summary>
        /// Gets a flag indicating whether mirage has already triggered.
        /// </summary>
        /// <value>True if mirage has triggered, otherwise false.</value>
        public bool hasTriggered => _hasTriggered;

        protected abstract bool isUsed { get; set; }

        /// <summary>
        /// Reverts the instance to the initial state.
        /// </summary>
        public virtual void Clear()
        {
            _hasTriggered = false;

            Unsubscribe();
        }

        /// <summary>
        /// Stores the trigger callback and the mirage save storage.
        /// </summary>
        /// <param name="onTrigger">Callback to emit when the trigger is happen.</param>
        public virtual void Init(Action onTrigger)
        {
            _onTrigger = onTrigger;
            _storage = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>
                .I.activeSlot.mirageStorage;
        }

        /// <summary>
        /// Activates trigger by subscribing to all game event which can trigger mirage.
        /// </summary>
        /// <returns>Method which should be called if mirage has ensured as played.</returns>
        public virtual Action Activate()
        {
            Subscribe();

            // Returns the marker instead of setting the flag now, so the once-per-save flag is
            // written only after the caller confirms the mirage played.
            return MarkAsUsed;
        }

        protected void Trigger()
        {
            // No callback fires for a vehicle that is not alive, but the state is already Done by
            // then, so this trigger will not fire again.
            if (UnitySemiSingleton<BaseRaceManager>.I.vehicle.state != VehicleState.Alive)
            {
                return;
            }

            _hasTriggered = true;

            DelegateUtility.InvokeSafe(_onTrigger);
        }

        private void MarkAsUsed() => isUsed = true;

        private bool IsNotYetUsed() => !isUsed;

        private void Subscribe()
        {
            QuestManager.onQuestProgressed += OnQuestProgressed;
            BaseObstaclePassInformer.onPass += OnObstaclePass;
        }

        private void Unsubscribe()
        {
            QuestManager.onQuestProgressed -= OnQuestProgressed;
            BaseObstaclePassInformer.onPass -= OnObstaclePass;
        }

        private void OnQuestProgressed(Quest quest)
        {
            if (_state != State.AwaitingQuest)
            {
                return;
            }

            if (quest.isMain == false)
            {
                return;
            }

            int doneStepCount = quest.doneStepCount;
            // Only main-quest progress counts. Once the ratio is reached, later progress events
            // are ignored.
            int requiredStepCount = UnityEngine.Mathf.CeilToInt(quest.requiredStepCount * _questCompletionRatio);

            if (doneStepCount < requiredStepCount)
            {
                return;
            }

            _state = State.AwaitingObstacle;
        }

        private void OnObstaclePass(IObstacle _)
        {
            if (UnitySemiSingleton<BaseRaceManager>.I.vehicle.state != VehicleState.Alive)
            {
                return;
            }

            if (_state != State.AwaitingObstacle)
            {
                return;
            }

            // The counter goes below zero only on one obstacle beyond the extra count. With 0
            // extra, the first obstacle after the quest condition triggers; with 2 extra, the
            // third one does.
            --_requiredPassedObstacles;

            if (_requiredPassedObstacles >= 0)
            {
                return;
            }

            _state = State.Done;

            // Unsubscribes before triggering, so obstacle passes during the callback cannot count
            // again.
            Unsubscribe();
            Trigger();
        }

        private enum State
        {
            AwaitingQuest,
            AwaitingObstacle,
            Done,
        }
    }
}
