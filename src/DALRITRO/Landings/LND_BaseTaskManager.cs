/*
 * Fills the serialized task entries with QuestManager.I's general quests in order, builds up and
 * down navigation between them, and tracks at most one Active entry in _currentTask. Selecting
 * demotes the previous current entry to Unlocked, activates the new one, tells the quest manager
 * and plays a sound. Deselecting returns the entry to Unlocked, clears the main quest and plays a
 * sound.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public abstract class LND_BaseTaskManager : MonoBehaviour
    {
        // Serialized fields -----------------------------------------------------

        [SerializeField]
        protected LND_CallboardAudioContainer _audioContainer = null;
        [SerializeField]
        protected LND_BaseTask[] _tasks = null;

        // Instance fields -------------------------------------------------------

        protected LND_BaseTask _currentTask;
        protected QuestManager _questManager = null;

        // Public methods --------------------------------------------------------

        public virtual void Init()
        {
            _questManager = QuestManager.I;
            InitTasks();
            // Routes are built after InitTasks because route building skips entries whose state is
            // not Active or Unlocked. Later select and deselect calls only swap between those two
            // states, so the routes remain valid.
            SetRoutes();
        }

        protected void SetRoutes()
        {
            LND_TaskRouteHelper taskRouteHelper = new LND_TaskRouteHelper(_tasks);
            taskRouteHelper.SetRoutes();
        }

        protected virtual void InitTasks()
        {
            int taskIdx = 0;
            int taskMaxCount = _tasks.Length;
            var collection = _questManager.GetQuests(QuestType.General);

            // Surplus quests are ignored. For example, with 5 quests and 3 entries only the first
            // three quests are shown. Entries beyond the quest count are never initialized.
            foreach (Quest quest in collection) {
                if (taskIdx >= taskMaxCount) {
                    return;
                }

                LND_BaseTask task = _tasks[taskIdx++];
                InitTask(task, quest);
            }
        }

        protected virtual void InitTask(LND_BaseTask task, Quest quest)
        {
            string stats = GetStatistics(quest);
            task.Init(quest.questName, quest.task, stats, SelectTask, DeselectTask);
            task.SetState(quest.state);

            // If several quests are Active, the last one in the list becomes _currentTask.
            if (QuestState.Active == quest.state) {
                _currentTask = task;
            }
        }

        protected virtual void SelectTask(LND_BaseTask task)
        {
            // Selection only starts from an Unlocked entry, so _currentTask here is a different
            // entry, and demoting it keeps a single Active entry.
            if (null != _currentTask) {
                // Obligatory for deactivating current task
                _currentTask.SetState(QuestState.Unlocked);
            }

            _currentTask = task;
            task.SetState(QuestState.Active);
            _questManager.SelectMainQuest(task.questName);
            _audioContainer.selectSound.Play();
        }

        protected virtual void DeselectTask(LND_BaseTask task)
        {
            task.SetState(QuestState.Unlocked);
            _currentTask = null;
            _questManager.SelectMainQuest((Quest)null);
            _audioContainer.deselectSound.Play();
        }

        protected string GetStatistics(Quest quest)
        {
            bool isCompleted = QuestState.Completed == quest.state;
            bool isSingleStep = quest.requiredStepCount == 1;
            // Completed and single-step quests return an empty string, which makes the entry hide
            // its statistics; for example, requiredStepCount 1 gives "".
            if (isCompleted || isSingleStep) {
                return string.Empty;
            }

            return quest.stats;
        }
    }
}
