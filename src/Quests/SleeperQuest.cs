/*
 * Quest obstacle that shows one random sleeper per spawn and wakes it when the horn sounds or a
 * photo is taken, but only while the obstacle is on screen and the shared data allows waking.
 * Waking is allowed only once the sleeper tutorial is saved as complete. Until then, a one-shot
 * vehicle trigger invokes the race manager's tutorial callback instead. A coroutine started on
 * spawn tracks visibility, and OnPush stops it, unsubscribes from horn and art events and hides
 * the sleeper.
 */
using UnityEngine;

using DALRITRO.Utilities;
using TravelBook;
using Quests.SleeperInternal;

namespace Quests
{
	public class SleeperQuest : BaseQuestObstacle
	{
		public override QuestName questName { get { return QuestName.WF_Sleepers; } }

		//Editor
		#region Editor Fields

		[SerializeField]
		private Collider2D _trigger;
		[SerializeField]
		private Sleeper[] _sleepers;
		[SerializeField]
		private SimpleAchievement _achievement;
		[SerializeField]
		private SleeperQuestSharedData _sharedData;

		#endregion

		//Private
		#region Private Fields

		private GameObject _gameObject;

		private Sleeper _activeSleeper;

		/// <summary>
		/// Stays null when the race manager is not a WFR_Manager.
		/// </summary>
		private System.Action _onTriggerCallback;

		private Coroutine _visibilityCoroutine;

		private bool _isVisible;

		/// <summary>
		/// Reset on every spawn; it blocks repeated Perform calls and photo achievements.
		/// </summary>
		private bool _isPerformed;

		#endregion

		#region Methods

		#region Obstacle

		public override void OnInstantiate()
		{
			base.OnInstantiate();

			_gameObject = gameObject;

			// The tutorial flag is copied into the shared data only here at instantiation, not on
			// each spawn.
			InitSharedData();
			InitOnTriggerCallback();
			InitSleepers();
		}

		public override void OnSpawn(Vector2 point)
		{
			base.OnSpawn(point);

			_gameObject.SetActive(true);

			Subscribe();
			InitTutorialTrigger();

			ShowRandomSleeper();

			_visibilityCoroutine = StartCoroutine(VisibilityCoroutine());
			_isPerformed = false;
		}

		public override void OnPush()
		{
			base.OnPush();

			CoroutineUtility.StopCoroutineSafe(this, ref _visibilityCoroutine);

			Unsubscribe();

			if (null != _activeSleeper)
			{
				_activeSleeper.state = false;
			}

			_gameObject.SetActive(false);
		}

		public override void Perform()
		{
			if (_isPerformed)
			{
				return;
			}

			base.Perform();

			if (null != _activeSleeper)
			{
				_activeSleeper.WakeUp();
			}

			_isPerformed = true;

			TravelBookManager.I.UnlockPhoto(ContentName.WF_Photo_Sleeper);
		}

		#endregion

		private void InitOnTriggerCallback()
		{
			var wfrManager = BaseRaceManager.I as WFR_Manager;
			if (null != wfrManager)
			{
				_onTriggerCallback = wfrManager.sleeperQuest.onSleeperTriggerCallback;
			}
		}

		private void InitTutorialTrigger()
		{
			var sleeperTutorialComplete = SaveManager.I.activeSlot.persistentBiomeData.wf.race.sleeperTutorialComplete;
			// The trigger is active only while the tutorial is unfinished; OnTriggerEnter2D
			// disables it after the first vehicle hit.
			_trigger.enabled = !sleeperTutorialComplete;
		}

		private void InitSharedData()
		{
			var sleeperTutorialComplete = SaveManager.I.activeSlot.persistentBiomeData.wf.race.sleeperTutorialComplete;
			_sharedData.canBeAwaken = sleeperTutorialComplete;
		}

		private void ShowRandomSleeper()
		{
			_activeSleeper = _sleepers.Random();

			// Hide every sleeper first, then show only the chosen one.
			for (int i = 0, iLen = _sleepers.Length; i < iLen; i++)
			{
				_sleepers[i].state = false;
			}

			_activeSleeper.state = true;
		}

		/// <summary>
		/// Runs in two phases: it waits until the obstacle's x reaches the camera's right anchor,
		/// which makes it visible, then until x reaches the left anchor, which hides it and ends
		/// the coroutine. Example: with the right anchor at 20 and the left at 0, it is visible
		/// while x is above 0 and at most 20.
		/// </summary>
		private System.Collections.IEnumerator VisibilityCoroutine()
		{
			var camera = BaseRaceManager.I.camera;
			var anchors = camera.anchors;

			_isVisible = false;

			while (true)
			{
				if (_transform.position.x <= anchors[WunderCamera.Anchor.Right].x)
				{
					_isVisible = true;
					break;
				}

				yield return null;
			}

			while (true)
			{
				if (_transform.position.x <= anchors[WunderCamera.Anchor.Left].x)
				{
					_isVisible = false;
					break;
				}

				yield return null;
			}
		}

		#region Checkers

		private bool OnWakeUpAttempt()
		{
			// Clearing visibility and stopping the coroutine makes later attempts fail, so a wake
			// happens at most once per sighting.
			if (_isVisible && _sharedData.canBeAwaken)
			{
				_isVisible = false;

				CoroutineUtility.StopCoroutineSafe(this, ref _visibilityCoroutine);

				Perform();

				return true;
			}

			return false;
		}

		#endregion

		#region Callbacks

		#region Trigger

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.CompareTag("VehicleBody"))
			{
				_trigger.enabled = false;

				// Reads the save at hit time rather than the value used at spawn.
				if (!SaveManager.I.activeSlot.persistentBiomeData.wf.race.sleeperTutorialComplete)
				{
					DelegateUtility.InvokeSafe(_onTriggerCallback);
				}
			}
		}

		#endregion

		#region Horn

		private void OnVehicleHorn()
		{
			OnWakeUpAttempt();
		}

		#endregion

		#region Art

		private void OnArtClosed(Art art, bool used)
		{
			// The wake attempt is evaluated last, so its side effects run only for a used
			// photo-mode close, and the achievement fires only when that attempt succeeds.
			if (!_isPerformed && used && ArtName.PhotoMode == art.artName && OnWakeUpAttempt())
			{
				_achievement.Trigger();
			}
		}

		#endregion

		#endregion

		#region Subscription

		private void Subscribe()
		{
			BaseRaceManager.I.vehicle.onHornUse += OnVehicleHorn;

			Art.onClosed += OnArtClosed;
		}

		private void Unsubscribe()
		{
			// Skips the horn unsubscribe when the race manager is destroyed or has no vehicle.
			if (!BaseRaceManager.isDestroyed && null != BaseRaceManager.I.vehicle)
			{
				BaseRaceManager.I.vehicle.onHornUse -= OnVehicleHorn;
			}

			Art.onClosed -= OnArtClosed;
		}

		#endregion

		#region Init

		private void InitSleepers()
		{
			for (int i = 0, iLen = _sleepers.Length; i < iLen; i++)
			{
				_sleepers[i].Init();
			}
		}

		#endregion

		#endregion
	}
}
