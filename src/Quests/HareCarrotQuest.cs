/*
 * Runs a pooled quest obstacle in which a hare flees from the vehicle. When the vehicle body
 * enters the trigger, the hare runs at the vehicle's normal speed scaled by the preset. The
 * trigger is then disabled, so the run starts once per spawn. The quest passes through Perform, or
 * through the hare's escape callback, which first marks the pass as Ignored; both report to
 * QuestObstaclePassInformer. Spawn re-enables the object and its trigger, and push restores the
 * hare and hides the object.
 */
using UnityEngine;
using DALRITRO.Utilities;
using QuestInternal = Quests.HareCarrotInternal;

namespace Quests
{
    public class HareCarrotQuest : BaseQuestObstacle
    {
        [SerializeField]
        private HareCarrotPreset _preset;

        [SerializeField]
        private Collider2D _trigger;

        [SerializeField]
        private QuestInternal.Hare _hare;

        private GameObject _gameObject;

        public override QuestName questName { get { return QuestName.WF_Hares; } }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("VehicleBody"))
            {
                var controller = other.GetComponent<BodyTriggerController>();
                if (null != controller)
                {
                    // For example, a normalSpeed of 10 with a speedFactor of 1.2 gives the hare a
                    // run speed of 12.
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
            Pass();
        }

        private void OnSuccessfulEscape()
        {
            _passState = QuestObstaclePassState.Ignored;
            Pass();
        }

        private void Pass()
        {
            QuestObstaclePassInformer.InformOnPass(this);
        }
    }
}
