/*
 * Stores a callboard layout as an asset: a localization key for the title and a list of tasks,
 * each pairing a localization key with a starting quest state. FBL_TaskManager picks one preset at
 * random and reads titleKey and tasks from it. Each time the asset is enabled, it counts how many
 * of its tasks start Active.
 */
using System;
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Landings/Callboard/FBL_CallboardPreset")]
    public class FBL_CallboardPreset : ScriptableObject
    {
        [Serializable]
        public class TaskData
        {
            [SerializeField, LocalizationKey] private string _key;
            [SerializeField] private QuestState _state;

            public string key => _key;
            public QuestState state => _state;
        }

        [Serializable]
        public class TaskList : CustomPropertyArray<TaskData> { }

        [SerializeField, LocalizationKey] private string _titleKey;
        [SerializeField] private TaskList _tasks;

        public string titleKey => _titleKey;

        /// <summary>
        /// Exposes the entries of the serialized task list in the order they were authored.
        /// FBL_TaskManager fills its task slots in this same order.
        /// </summary>
        public TaskData[] tasks => _tasks.list;

        private void OnEnable()
        {
            CheckMultipleActiveTasks();
        }

        /// <summary>
        /// Counts the tasks whose starting state is Active. Tasks in any other state are skipped by
        /// the continue.
        /// </summary>
        private void CheckMultipleActiveTasks()
        {
            int activeTaskCount = 0;

            foreach (TaskData task in _tasks.list)
            {
                if (QuestState.Active != task.state)
                {
                    continue;
                }

                activeTaskCount++;
            }
        }
    }
}
