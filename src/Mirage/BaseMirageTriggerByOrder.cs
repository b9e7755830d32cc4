/*
 * Restricts the quest-and-obstacle trigger so that a mirage is possible only during the main quest
 * whose zero-based position equals the completed main quest count. The obstacle countdown is
 * looked up per quest name from a serialized list when Init runs.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;


namespace Mirage
{
	public abstract class BaseMirageTriggerByOrder : BaseMirageTrigger
	{
		[Serializable]
		private class ExtraParamsList : CustomPropertyArray<ExtraParams> { }

		[Serializable]
		private struct ExtraParams
		{
			public QuestNameStableEnum quest;
			public int extraObstaclesCount;
		}

		[SerializeField, Tooltip("Zero-based index of the quest during which the mirage must happen")]
		protected int _questIndex = default;

		[SerializeField]
		private ExtraParamsList _extraParams = new ExtraParamsList();

		public override bool isPossible
		{
			get { return base.isPossible && isPossibleInternal; }
		}

		private bool isPossibleInternal
		{
			get
			{
				QuestManager questManager = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I;

				// Index 0 means the first main quest, when no main quest has been completed yet;
				// index 2 means two have been completed.
				return questManager.mainQuest && questManager.completedMainQuestCount == _questIndex;
			}
		}

		public override void Init(Action onTrigger)
		{
			base.Init(onTrigger);
			InitRequiredPassesObstaclesCount();
		}

		private void InitRequiredPassesObstaclesCount()
		{
			_requiredPassedObstacles = 0;
			Quest mainQuest = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I.mainQuest;
			if (mainQuest)
			{
				// The first entry whose quest matches the current main quest wins. With no match,
				// or no main quest, the count stays 0, so the first obstacle passed after the
				// quest threshold triggers.
				foreach (ExtraParams extraParam in _extraParams.list)
				{
					if((QuestName)extraParam.quest != mainQuest.questName)
					{
						continue;
					}

					_requiredPassedObstacles = extraParam.extraObstaclesCount;

					break;
				}
			}
		}
	}
}
