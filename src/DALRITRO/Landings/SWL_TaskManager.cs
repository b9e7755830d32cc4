/*
 * Customises the SW callboard so the girlfriend quest appears as a locked, faded task.
 * isGirlfriendTaskLocked is true while SW_Girlfriend is incomplete and at least one of SW_Gifts,
 * SW_Flowers or SW_Mint is also incomplete. For example, with Gifts and Flowers done but Mint not,
 * the task is locked. Every other task uses the base setup.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class SWL_TaskManager : LND_BaseTaskManager
    {
        private const QuestName kGirlfriend = QuestName.SW_Girlfriend;

        [SerializeField] private float _mutedTaskAlpha = 0.4f;

        private bool isGirlfriendTaskLocked
        {
            get
            {
                QuestManager questManager = QuestManager.I;

                return !questManager.IsQuestCompleted(QuestName.SW_Girlfriend) &&
                       (!questManager.IsQuestCompleted(QuestName.SW_Gifts) ||
                        !questManager.IsQuestCompleted(QuestName.SW_Flowers) ||
                        !questManager.IsQuestCompleted(QuestName.SW_Mint));
            }
        }

        protected override void InitTask(LND_BaseTask task, Quest quest)
        {
            if (QuestName.SW_Girlfriend == quest.questName && isGirlfriendTaskLocked)
            {
                // A locked task gets an empty code and the Locked state. Its text is faded to
                // _mutedTaskAlpha and forced visible, so it shows without being available.
                task.Init(quest.questName, quest.task, string.Empty, SelectTask, DeselectTask);
                task.SetState(QuestState.Locked);

                task.taskText.SetAlpha(_mutedTaskAlpha);
                task.taskText.gameObject.SetActive(true);

                // Returning here skips the base setup for the locked girlfriend task.
                return;
            }

            base.InitTask(task, quest);
        }
    }
}
