using System.Collections.Generic;
using DALRITRO.Utilities;

namespace Statistics
{
	/// <summary>
	/// Survives scene loads and counts what happens in races: the obstacles passed in the current
	/// race, and how many races were started with each quest as the main quest.
	/// </summary>
	public sealed class StatisticsManager : UnityAutoSingleton<StatisticsManager, UnityAutoSingleton.ImmortalAspect>
	{
		/// <summary>
		/// The counts of the current race, started over on every race scene load.
		/// </summary>
		public class RaceStorage
		{
			public long passedObstaclesTotal;
		}

		private RaceStorage _raceStorage = new RaceStorage();
		private readonly Dictionary<QuestName, int> _questRaceCounts = new Dictionary<QuestName, int>();
		private QuestName _lastRaceMainQuestName = QuestName.NONE;

		public RaceStorage raceStorage
		{
			get { return _raceStorage; }
		}

		/// <summary>
		/// The main quest of the last race started; NONE before the first race or when it had none.
		/// </summary>
		public QuestName lastRaceMainQuestName
		{
			get { return _lastRaceMainQuestName; }
		}

		/// <summary>
		/// Races started while the quest was the main quest; 0 for a quest never raced with.
		/// </summary>
		public int GetQuestRaceCount(QuestName questName)
		{
			int count;
			_questRaceCounts.TryGetValue(questName, out count);
			return count;
		}

		protected override void InitInternal()
		{
			Subscribe();
		}

		protected override void OnDestroyInternal()
		{
			Unsubscribe();
		}

		private void OnRaceStarted()
		{
			_raceStorage = new RaceStorage();

			var mainQuest = QuestManager.I.mainQuest;
			_lastRaceMainQuestName = mainQuest ? mainQuest.questName : QuestName.NONE;

			if (QuestName.NONE != _lastRaceMainQuestName)
			{
				_questRaceCounts[_lastRaceMainQuestName] = GetQuestRaceCount(_lastRaceMainQuestName) + 1;
			}
		}

		#region Callbacks

		private void OnSceneLoaded(SceneName sceneName)
		{
			if (SceneHelper.IsRaceScene(sceneName))
			{
				OnRaceStarted();
			}
		}

		private void OnObstaclePass(IObstacle obstacle)
		{
			_raceStorage.passedObstaclesTotal++;
		}

		#endregion

		#region Subscription

		private void Subscribe()
		{
			SceneLoadManager.onSceneLoaded += OnSceneLoaded;
			BaseObstaclePassInformer.onPass += OnObstaclePass;
		}

		private void Unsubscribe()
		{
			SceneLoadManager.onSceneLoaded -= OnSceneLoaded;
			BaseObstaclePassInformer.onPass -= OnObstaclePass;
		}

		#endregion
	}
}
