/*
 * Registers itself with FlowerBudsManager once when instantiated. On each spawn it asks the
 * manager to Queue and then calls Recycle on itself at once.
 */
using UnityEngine;
using DALRITRO.Utilities;
using Quests.FlowerBudsInternal;

namespace Quests
{
    public class FlowerBudQuest : BaseSideQuestObstacle
    {
        public override QuestName questName => QuestName.RM_Flowers;

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            UnitySemiSingleton<FlowerBudsManager>.I.questItem = this;
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);
            UnitySemiSingleton<FlowerBudsManager>.I.Queue();
            Recycle();
        }
    }
}
