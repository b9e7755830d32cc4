/*
 * Runs a pooled quest obstacle with a fleeing hare. A vehicle body entering the trigger starts the
 * hare at the vehicle's normal speed times the preset factor, then disables the trigger so the run
 * starts once per spawn. Perform paints the hare and then reports the pass. The hare's escape
 * callback instead sets the pass state from its flag before reporting. Spawn re-enables the object
 * and trigger, and push restores the hare and deactivates the object.
 */
using UnityEngine;
using DALRITRO.Utilities;
using QuestInternal = Quests.HarePaintInternal;

namespace Quests
{
    public class HarePaintQuest : BaseQuestObstacle
    {
        [SerializeField]
        private HarePaintPreset _preset;

        [SerializeField]
        private Collider2D _trigger;

        [SerializeField]
        private QuestInternal.Hare _hare;

        private GameObject _gameObject;

        public override QuestName questName { get { return QuestName.GF_Hares; } }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("VehicleBody"))
            {
                var controller = other.GetComponent<BodyTriggerController>();
                if (null != controller)
                {
                    float speed = controller.vehicle.normalSpeed * _preset.speedFactor;
                    _hare.Run(speed);

                    _trigger.enabled = false;
                }
            }
        }

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            _gameObject = gameObject;
            _hare.Init(this, _preset, OnSuccessfulEscape);
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);
            _gameObject.SetActive(true);
            _trigger.enabled = true;
        }

        public override void OnPush()
        {
            base.OnPush();
            _hare.Restore();
            _gameObject.SetActive(false);
        }

        public override void Perform()
        {
            base.Perform();
            _hare.Paint();
            Pass();
        }

        private void OnSuccessfulEscape(bool isAttempted)
        {
            // True records HareCarrotAttempt and false records Ignored; Pass runs right after, so
            // the informer sees the new state.
            _passState = isAttempted ?
                QuestObstaclePassState.HareCarrotAttempt : QuestObstaclePassState.Ignored;
            Pass();
        }

        private void Pass()
        {
            QuestObstaclePassInformer.InformOnPass(this);
        }
    }
}
