using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.DewInternal
{
	/// <summary>
	/// Pooled group of dew drops placed by DewQuest; each performance counts one quest step.
	/// </summary>
	public class DewCluster : BaseQuestObstacle
	{
		private GameObject _gameObject;

		public override QuestName questName { get { return QuestName.ST_Dew; } }

		public override void OnInstantiate()
		{
			base.OnInstantiate();
			_gameObject = gameObject;
		}

		public override void OnPush()
		{
			base.OnPush();
			_gameObject.SetActive(false);
		}

		public override void OnPop()
		{
			base.OnPop();
			_gameObject.SetActive(true);
		}
	}
}
