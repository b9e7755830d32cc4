/*
 * Quest obstacle that shows one snowman per spawn and enables its trigger. The pick is random and
 * is passed the previous pick. Perform explodes the shown snowman and disables the trigger, and
 * OnPush hides it.
 */
using UnityEngine;

using Quests.SnowmenInternal;
using DALRITRO.Utilities;

namespace Quests
{
	public class SnowmenQuest : BaseQuestObstacle
	{
		public override QuestName questName { get { return QuestName.WF_Snowmen; } }

		protected override QuestObstaclePerformSaveKey saveKey { get { return QuestObstaclePerformSaveKey.Snowmen; } }

		//Editor
		#region Editor Fields

		[SerializeField]
		private SnowmanPreset _preset;

		[SerializeField]
		private Collider2D _trigger;

		[SerializeField]
		private Snowman[] _snowmen;

		#endregion
		//Private
		#region Private Fields

		private static int _prevSnowmanIndex = -1;

		private GameObject _gameObject;

		private Snowman _activeSnowman;

		#endregion

		#region Methods

		#region Obstacle

		public override void OnInstantiate()
		{
			base.OnInstantiate();

			_gameObject = gameObject;

			InitSnowmen();
		}

		public override void OnSpawn(Vector2 point)
		{
			base.OnSpawn(point);

			_gameObject.SetActive(true);

			ShowRandomSnowman();
		}

		public override void OnPush()
		{
			base.OnPush();

			if (null != _activeSnowman)
			{
				_activeSnowman.state = false;
			}

			_gameObject.SetActive(false);
		}

		public override void Perform()
		{
			// There is no performed flag here, so every call reaches base.Perform and Explode.
			base.Perform();

			if (null != _activeSnowman)
			{
				_activeSnowman.Explode();
				_trigger.enabled = false;
			}
		}

		#endregion

		#region Init

		private void InitSnowmen()
		{
			for (int i = 0, iLen = _snowmen.Length; i < iLen; i++)
			{
				_snowmen[i].Init(_preset);
			}
		}

		#endregion

        private void ShowRandomSnowman()
        {
            // Passes the previous index in and stores the new one through the out parameter for
            // the next spawn.
            _activeSnowman = _snowmen.RandomExcept(_prevSnowmanIndex, out _prevSnowmanIndex);

            // All are hidden before only the chosen one is shown.
            for (int i = 0, iLen = _snowmen.Length; i < iLen; i++)
            {
                _snowmen[i].state = false;
            }

            _activeSnowman.Show();
            _trigger.enabled = true;
        }

		#endregion
	}
}
