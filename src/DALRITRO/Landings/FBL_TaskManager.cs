/*
 * Fills the landing callboard from a randomly chosen preset instead of from quests. Init picks one
 * FBL_CallboardPreset, sets the title text, binds each preset task to the task slot at the same
 * index, then sets routes. Select and Deselect callbacks move the Active state between tasks and
 * track the current one. The quest-based InitTasks and InitTask overrides are empty.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class FBL_TaskManager : LND_BaseTaskManager
    {
        [SerializeField] private Localization.Localizable _titleLocalizable;
        [SerializeField] private FBL_CallboardPreset[] _presets;

        public override void Init()
        {
            FBL_CallboardPreset preset = _presets.Random();

            InitTitle(preset.titleKey);
            InitTasks(preset.tasks);

            SetRoutes();
        }

        private void InitTitle(string key)
        {
            _titleLocalizable.Refresh(key);
        }

        protected override void InitTasks()
        { }

        protected override void InitTask(LND_BaseTask task, Quest quest)
        { }

        /// <summary>
        /// Preset tasks fill _tasks slots in order starting at index 0. The index is not checked,
        /// so the preset must not have more tasks than there are slots.
        /// </summary>
        protected void InitTasks(FBL_CallboardPreset.TaskData[] taskDataList)
        {
            int index = 0;

            foreach (FBL_CallboardPreset.TaskData taskData in taskDataList)
            {
                LND_BaseTask task = _tasks[index++];
                InitTask(task, taskData);
            }
        }

        private void InitTask(LND_BaseTask task, FBL_CallboardPreset.TaskData taskData)
        {
            // Preset tasks are not tied to a quest, so each one is initialised with QuestName.NONE
            // and an empty code.
            QuestName questName = QuestName.NONE;
            string code = string.Empty;

            task.Init(questName, taskData.key, code, SelectTask, DeselectTask);
            task.SetState(taskData.state);

            // Whichever task starts Active becomes the current task. If several start Active, the
            // last one in the list is the one kept.
            if (QuestState.Active == taskData.state)
            {
                _currentTask = task;
            }
        }

        /// <summary>
        /// The previous current task drops to Unlocked before the new task is promoted to Active.
        /// Selecting a task therefore replaces the current one.
        /// </summary>
        protected override void SelectTask(LND_BaseTask task)
        {
            if (null != _currentTask)
            {
                _currentTask.SetState(QuestState.Unlocked);
            }

            _currentTask = task;

            task.SetState(QuestState.Active);
            _audioContainer.selectSound.Play();
        }

        /// <summary>
        /// Deselecting always clears the current task, whichever task is passed in.
        /// </summary>
        protected override void DeselectTask(LND_BaseTask task)
        {
            task.SetState(QuestState.Unlocked);
            _currentTask = null;

            _audioContainer.deselectSound.Play();
        }
    }
}
