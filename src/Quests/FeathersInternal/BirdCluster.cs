using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.FeathersInternal
{
	/// <summary>
	/// Pooled group of birds placed by FeathersQuest; each performance counts one quest step.
	/// </summary>
	public class BirdCluster : BaseQuestObstacle
	{
		private GameObject _gameObject;
		private FeathersPreset _preset;

		/// <summary>
		/// Height of the spawn point above the ground, set before every OnSpawn.
		/// </summary>
		public float groundOffset { get; set; }

		public override QuestName questName { get { return QuestName.RM_Feathers; } }

		public void Init(FeathersPreset preset)
		{
			_preset = preset;
		}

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
