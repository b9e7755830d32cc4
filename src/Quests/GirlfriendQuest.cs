/*
 * Hands the girlfriend quest to its controller each time this obstacle spawns, but only while that
 * quest is the main quest. A moving vehicle gets the full quest run; an idle one gets a pass-by.
 * The controller is set up once on instantiation and cleared when the obstacle is pushed back.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests
{
    public class GirlfriendQuest : BaseQuestObstacle
    {
        [SerializeField]
        private GirlfriendQuestController _controller;

        public override QuestName questName { get { return QuestName.SW_Girlfriend; } }

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            _controller.Init();
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);
            var quest = QuestManager.I.mainQuest;
            if(quest != null && quest.questName == QuestName.SW_Girlfriend)
            {
                if(BaseRaceManager.I.vehicle.state != VehicleState.Idle)
                {
                    RunQuest();
                }
                else
                {
                    RunPassBy();
                }
            }
        }

        public override void OnPush()
        {
            base.OnPush();
            _controller.Clear();
        }

        private void RunQuest()
        {
            // Only the quest path turns the inherited pass trigger off; the pass-by path leaves it
            // as it was.
            _passTrigger.state = false;
            _controller.RunQuest();
        }

        private void RunPassBy()
        {
            _controller.RunPassBy();
        }
    }
}
