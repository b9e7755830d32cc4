/*
 * Shared victory sequence for boss fights. InitInternal hides the finish bush link and caches
 * scene parts from the race manager's shared instance, so it must run before Run. Run marks
 * success, locks the menu, hides the UI, saves the new-biome flag and vehicle damage, completes
 * the boss quest, and stops powerups, obstacles and mushrooms from the camera's right edge on.
 * After _delay seconds, RunTransition triggers the optional achievement, places the bush link at
 * the bottom-right camera anchor and switches to the next scene.
 */
using Reactions;
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BossWinController : MonoBehaviour
{
	private const float kDefaultDelay = 5f;

	[SerializeField] private float _delay = kDefaultDelay;
	[SerializeField] protected GameObject _finishBushLink;
	[SerializeField, Optional] private SimpleAchievement _completeAchievement;

	protected BaseRaceManager _manager;
	protected WorldBuilder _worldBuilder;
	protected ObstacleGenerator _obstacleGenerator;
	protected WunderCameraAnchors _cameraAnchors;
	protected RaceSceneSwitcher _switcher;
	protected ReactionController _reactionController;
	protected Transform _finishBushLinkTransform;
	protected bool _isSuccessful;

	protected void InitInternal()
	{
		_finishBushLink.SetActive(false);
		CaptureComponents();
	}

	protected virtual void Run()
	{
		_isSuccessful = true;

		HideUI();
		SaveState();
		Prepare();

		// The transition waits _delay seconds, 5 unless changed in the inspector, with this object
		// running the coroutine.
		CoroutineUtility.Invoke(this, RunTransition, _delay);
	}

	protected void HideUI()
	{
		MasterMenu.I.Lock();
		_manager.uiController.HideUI(false);
	}

	protected virtual void RunTransition()
	{
		TriggerCompleteAchievement();
		SpawnBushLink();
		_switcher.Switch(RaceSceneSwitcher.Destination.Next, true);
		// Reaction control is turned off only after the switch has been requested.
		_reactionController.enabled = false;
	}

	protected void SpawnBushLink()
	{
		var position = _cameraAnchors[WunderCamera.Anchor.BottomRight];
		_finishBushLinkTransform.position = position;
		_finishBushLink.SetActive(true);
	}

	protected void Prepare()
	{
		// The x of the camera's right anchor is the cut-off passed to the powerup, obstacle and
		// mushroom helpers.
		var moment = _cameraAnchors[WunderCamera.Anchor.Right].x;
		
		PreparePowerups(moment);
		PrepareObstacles(moment);
		PrepareMushrooms(moment);
	}

	private void TriggerCompleteAchievement()
	{
		if (null != _completeAchievement)
		{
			_completeAchievement.Trigger();
		}
	}

	private void PreparePowerups(float moment)
	{
		_worldBuilder.powerupGenerator.enabled = false;
		BasePowerup.HideAllAfter(moment);
	}

	private void PrepareObstacles(float moment)
	{
		// The vehicle is made invulnerable before obstacle generation stops and remaining
		// obstacles are cancelled.
		_manager.vehicle.isInvulnerable = true;
		_obstacleGenerator.enabled = false;
		BaseObstacle.CancelAllAfter(moment, true);
	}

	private void PrepareMushrooms(float moment)
	{
		var generator = _worldBuilder.mushroomGenerator;
		generator.HideUsualMushroomsAfter(moment);
		generator.HideRainyMushroomsAfter(moment);
		generator.enabled = false;
	}

	private void SaveState()
	{
		var vehicleDamage = _manager.vehicle.damage;
		var slot = SaveManager.I.activeSlot;
		slot.isNewBiome = true;
		// The vehicle's current damage is stored in the save slot together with the new-biome
		// flag.
		slot.vehicleDamage = vehicleDamage;

		QuestManager.I.CompleteBossQuest();
	}

	private void CaptureComponents()
	{
		_manager = BaseRaceManager.I;
		_worldBuilder = _manager.worldBuilder;
		_reactionController = _manager.reactionController;
		_cameraAnchors = _manager.camera.anchors;
		_switcher = _manager.switcher;
		_finishBushLinkTransform = _finishBushLink.transform;
		_obstacleGenerator = _worldBuilder.obstacleGenerator;
	}
}
