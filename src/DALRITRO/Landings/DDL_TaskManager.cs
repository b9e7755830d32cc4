/*
 * Handles the Promise quest task differently from the base task manager. While Promise is not
 * completed and the CactusJuice, Rain and Battery quests are not all completed, the Promise task
 * is shown locked with empty texts. Otherwise the base init is used. Quest completion events,
 * subscribed in Awake and removed in OnDestroy, mark the kept Promise task as completed.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using DALRITRO.Utilities.DependentSingleton;
using UnityEngine;

namespace DALRITRO.Landings {
    public class DDL_TaskManager : LND_BaseTaskManager {
        const QuestName kPromise = QuestName.DD_Promise;
        
        LND_BaseTask _promiseTask;

        /// <summary>
        /// True only when Promise is not completed and at least one of the three quests is open.
        /// For example, with CactusJuice and Rain done but Battery not, and Promise open, it
        /// returns true.
        /// </summary>
        bool isPromiseSkippable {
            get {
                var quest = QuestManager.I;
                var promiseCompleted = quest.IsQuestCompleted(kPromise);
                var allCompleted = quest.IsQuestCompleted(QuestName.DD_CactusJuice) &&
                                   quest.IsQuestCompleted(QuestName.DD_Rain) &&
                                   quest.IsQuestCompleted(QuestName.DD_Battery);
                return false == promiseCompleted && false == allCompleted;
            }
        }

        protected void Awake() {
            Subscribe();
        }
        
        protected void OnDestroy() {
            Unsubscibe();
        }
        
        protected override void InitTask(LND_BaseTask task, Quest quest) {
            if (kPromise == quest.questName) {
                // The task is kept whether or not it is locked, so OnQuestCompleted can update it
                // later.
                _promiseTask = task;

                if (isPromiseSkippable) {
                    task.Init(quest.questName, string.Empty, string.Empty, SelectTask, DeselectTask);
                    task.SetState(QuestState.Locked);
                    return;
                }
            }

            base.InitTask(task, quest);
        }

        private void OnQuestCompleted(Quest quest) {
            // The null check covers completions that arrive before any Promise task has been
            // initialized.
            if (kPromise == quest.questName && null != _promiseTask) {
                _promiseTask.SetState(QuestState.Completed);
            }
        }
        
        private void Subscribe() {
            QuestManager.onQuestCompleted += OnQuestCompleted;
        }

        private void Unsubscibe() {
            QuestManager.onQuestCompleted -= OnQuestCompleted;
        }
    }
}
