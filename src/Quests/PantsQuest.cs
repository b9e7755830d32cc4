/*
 * Hands this quest obstacle's lifecycle to a PantsQuestController: the controller is initialised
 * once when the obstacle is instantiated and cleared when the obstacle is pushed back. On spawn,
 * the obstacle acts only when the quest manager's main quest is ST_Pants. It then runs either the
 * pass-by path or the full quest, depending on the vehicle state.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace Quests
{
    public class PantsQuest : BaseQuestObstacle
    {
        [SerializeField] private PantsQuestController _controller;
    
        #region BaseQuestObstacle overrides
        public override QuestName questName => QuestName.ST_Pants;

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            _controller.Init();
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);

            var mainQuest = UnityAutoSingleton<QuestManager>.I.mainQuest;
            // With no main quest, or a different one, the spawn stops after the base handling and
            // the controller stays inactive.
            if (mainQuest == null || mainQuest.questName != QuestName.ST_Pants)
            {
                return;
            }
            if (UnitySemiSingleton<BaseRaceManager>.I.vehicle.state == VehicleState.PassBy)
            {
                RunPassBy();
            }
            else
            {
                RunQuest();
            }
        }

        public override void OnPush()
        {
            base.OnPush();
            _controller.Clear();
        }

        #endregion

        private void RunQuest()
        {
            // The base pass trigger is switched off before the controller takes over the quest
            // run.
            _passTrigger.state = false;
            _controller.RunQuest();
        }

        private void RunPassBy()
        {
            _controller.RunPassBy();
        }
    }
}
