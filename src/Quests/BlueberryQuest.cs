/*
 * Makes a collectible berry that performs its side quest the first time a collectable taker
 * touches it. Taking the berry plays the audio and splash, hides the berry and disables its
 * collider. Each spawn shifts the point by the preset offset and shows the berry again.
 */
using UnityEngine;

namespace Quests
{
	public class BlueberryQuest : BaseSideQuestObstacle
	{
		[SerializeField]
		private BlueberryPreset _preset;
		[SerializeField]
		private Collider2D _collider;
		[SerializeField]
		private GameObject _berry;
		[SerializeField]
		private AudioSource _audio;
		[SerializeField]
		private ParticleSystem _splash;

		private GameObject _gameObject;

		private bool _isTaken;

		public override QuestName questName { get { return QuestName.WF_Blueberries; } }
		protected override QuestObstaclePerformSaveKey saveKey { get { return QuestObstaclePerformSaveKey.Blueberry; } }
		
		private void OnTriggerEnter2D(Collider2D other)
		{
			// _isTaken blocks repeat takes within one spawn even before the collider is disabled.
			if (!_isTaken && other.CompareTag("CollectableTaker"))
			{
				var collectableTaker = other.GetComponent<BaseCollectableTaker>();
				if (null != collectableTaker)
				{
					OnTake();
				}
			}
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
		public override void OnSpawn(Vector2 point)
		{
			// The offset is applied before base.OnSpawn so the base places the berry at the
			// shifted point.
			point += _preset.offset;

			base.OnSpawn(point);

			_berry.SetActive(true);
			_collider.enabled = true;

			_isTaken = false;
		}
		private void OnTake()
		{
			Perform();

			_audio.Play();
			_splash.Play();
			_berry.SetActive(false);
			_collider.enabled = false;

			_isTaken = true;
		}
	}
}
