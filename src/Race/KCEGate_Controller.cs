/*
 * Runs a scripted scene in which Chu leaves the vehicle, walks, talks and enters a gate before the
 * race switches to the next scene. KCEGate_Trigger calls Init, then PrepareGameplay to clear
 * gameplay past a moment and rebuild the surface, then PrepareEvent to tint Chu, bind dialogue
 * events and place the subscene, then Run. Run sets up the camera and stands Chu up. The end of
 * the standup plays the Bro walk-away and the start dialogue, then unlocks walking. Entering the
 * camera stop zone starts the final walk, dialogues, fly-in, tint and shrink. OnDestroy
 * unsubscribes, stops both coroutines and resets the tint.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;

namespace Race
{
	public class KCEGate_Controller : MonoBehaviour
	{
		/// <summary>
		/// Seconds over which PrepareCamera drops the camera follower's existing targets.
		/// </summary>
		private const float kFollowerTargetsRemovalDuration = 0.25f;

		[SerializeField]
		private Animator _animator;

		[SerializeField]
		private WunderCameraFloaterPreset _floaterPreset;

		[SerializeField]
		private PredefinedSegmentGenerator _segmentGenerator;

		[SerializeField]
		private Transform _chuWalkLeftBorder;

		[SerializeField]
		private FloatVariable _chuWalkLeftBorderStartOffset;

		[SerializeField]
		private WunderCameraZone _stopZone;

		[SerializeField]
		private WunderCameraParallaxLayer _parallaxLayer;

		[Header("Camera")]
		[SerializeField]
		private WunderCameraBoundsAsset _cameraBounds;

		/// <summary>
		/// Distance along the surface path, beyond the event moment, at which PositionSubscene
		/// places this object.
		/// </summary>
		[SerializeField]
		private float _subsceneMoment = 0.5f;

		[SerializeField]
		private float _cameraBoundsTransitionDuration = 5;

		[Header("Entrance")]
		[SerializeField]
		private Transform _preEntrancePoint;

		[SerializeField]
		private Transform _entrancePoint;

		[SerializeField]
		private Material _chuTintMaterial;

		[SerializeField]
		private float _chuTintEndFactor = 1;

		[SerializeField]
		private float _chuTintDuration = 1.5f;

		[SerializeField]
		private float _chuEndScale = 0.8f;

		[SerializeField]
		private float _chuScaleDuration = 3;

		[Header("Dialogues")]
		[SerializeField]
		private Dialogue _chuStartDialogue;

		[SerializeField]
		private Dialogue _chuSpolohDialogue;

		[SerializeField]
		private Dialogue _chuEntranceDialogue;

		[SerializeField]
		private Dialogue _broWalkAwayDialogue;

		[SerializeField]
		private BaseDialogEventBindingList _eventBindings;

		[Header("Timings")]
		[SerializeField]
		private float _enterEventDelay = 2;

		private static int kFlyInTriggerHash = Animator.StringToHash("FlyIn");

		private static int kTintFactorPropID = Shader.PropertyToID("_TintFactor");

		private Transform _transform;

		private BaseRaceManager _manager;

		private WorldBuilder _worldBuilder;

		private WunderCamera _camera;

		private WunderCameraFollower _cameraFollower;

		private RaceDialoguePlayer _dialoguePlayer;

		private ChuDriverController _chuDriver;

		private BroWalkAwayController _broWalkAwayController;

		private ChuDriveAnimationController _chuAnimationController;

		private ChuWalkManager _chuWalk;

		private Transform _chuTransform;

		private SpriteRenderer[] _chuSprites;

		private ParticleSystemRenderer[] _chuParticles;

		private Coroutine _gateStartCoroutine;

		private Coroutine _chuSpolohCoroutine;

		private void Awake()
		{
			_manager = UnitySemiSingleton<BaseRaceManager>.I;
			_worldBuilder = _manager.worldBuilder;
			_camera = _manager.camera;
			_cameraFollower = _camera.follower;
			_transform = transform;
		}

		private void OnDestroy()
		{
			UnsubscribeChuAnimationController();
			UnsubscribeCamera();
			CoroutineUtility.StopCoroutineSafe(this, ref _gateStartCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _chuSpolohCoroutine);
			// Resets the tint factor on the material that the entrance tweens, so the next use
			// starts untinted.
			_chuTintMaterial.SetFloat(kTintFactorPropID, 0);
		}

		public void Init(BaseVehicleController vehicle)
		{
			InitChu(vehicle);
			// Bro's walk-away controller is cached for GateStartCoroutine.
			_broWalkAwayController = vehicle.broDriver.walkAwayController;
		}

		public void PrepareGameplay(float moment)
		{
			PrepareObstacles(moment);
			PreparePowerups(moment);
			PrepareSurface(moment);
			PrepareMushrooms(moment);
			PrepareEnvironment(moment);
			RaceHelper.HideLeaveRaceButton();
		}

		public void PrepareEvent(float moment)
		{
			PrepareMaterials();
			PrepareDialoguePlayer();
			// PositionSubscene activates this object, so the subscene only appears once
			// PrepareEvent runs.
			PositionSubscene(moment);
		}

		public void Run()
		{
			PrepareCamera();
			// The subscription is made before Standup so that the end-of-standup event reaches
			// RunWalkController.
			SubscribeChuAnimationController();
			SubscribeCamera();
			_chuDriver.Standup();
		}

		private void InitChu(BaseVehicleController vehicle)
		{
			_chuDriver = vehicle.chuDriver;
			_chuTransform = _chuDriver.transform;
			_chuAnimationController = _chuDriver.animationController;
			_chuWalk = _chuDriver.walk;
			// Chu's renderers are cached at Init so that PrepareMaterials can swap their materials
			// later.
			_chuSprites = _chuDriver.GetComponentsInChildren<SpriteRenderer>();
			_chuParticles = _chuDriver.GetComponentsInChildren<ParticleSystemRenderer>();
		}

		private void PrepareMaterials()
		{
			for (int i = 0, n = _chuSprites.Length; i < n; i++)
			{
				// Every renderer gets the same material object, so the single DOFloat in
				// ChuSpolohCoroutine tints all of them together.
				_chuSprites[i].material = _chuTintMaterial;
			}

			for (int i = 0, n = _chuParticles.Length; i < n; i++)
			{
				_chuParticles[i].material = _chuTintMaterial;
			}
		}

		private void SetupCamera()
		{
			_cameraFollower.AddTarget(_chuDriver.transform);
		}

		private void RunWalkController()
		{
			// Unsubscribes first, so a repeated standup end cannot start a second gate coroutine.
			UnsubscribeChuAnimationController();
			SetupCamera();
			_gateStartCoroutine = StartCoroutine(GateStartCoroutine());
		}

		private void UnlockChuWalk()
		{
			var chuPos = _chuDriver.transform.position;
			// The offset asset is optional. For example, Chu at x 10 with an offset of -2 puts the
			// left border at 8; without the asset the border sits at Chu's x.
			if (_chuWalkLeftBorderStartOffset)
			{
				chuPos.x += _chuWalkLeftBorderStartOffset.value;
			}

			_chuWalkLeftBorder.position = chuPos;
			_chuWalk.leftBorder = _chuWalkLeftBorder;
			_chuWalk.Unlock();
		}

		private void OnEnterStopZone(WunderCamera camera)
		{
			// Disabling the zone makes the entrance sequence start only once.
			_stopZone.state = false;
			_chuSpolohCoroutine = StartCoroutine(ChuSpolohCoroutine());
		}

		private IEnumerator GateStartCoroutine()
		{
			_broWalkAwayController.Run(_broWalkAwayDialogue);
			yield return _broWalkAwayController.wait;
			// After Bro's walk-away, waits for any dialogue still playing before starting Chu's
			// dialogue.
			yield return _dialoguePlayer.wait;
			_dialoguePlayer.Play(_chuStartDialogue);
			yield return _dialoguePlayer.wait;
			UnlockChuWalk();
		}

		private IEnumerator ChuSpolohCoroutine()
		{
			// Walking is locked here so that the scripted walks take control.
			_chuWalk.Lock();
			_chuWalk.WalkTo(_preEntrancePoint);
			_dialoguePlayer.Play(_chuSpolohDialogue);
			yield return _dialoguePlayer.wait;
			// The fly-in trigger fires after the dialogue, while Chu may still be walking to the
			// pre-entrance point, which is awaited next.
			_animator.SetTrigger(kFlyInTriggerHash);
			yield return _chuWalk.wait;
			_chuWalk.WalkTo(_entrancePoint);
			yield return _chuWalk.wait;
			_chuWalk.TurnAway();
			_dialoguePlayer.Play(_chuEntranceDialogue);
			yield return _dialoguePlayer.wait;
			_chuWalk.WalkAway();
			// The tint and scale tweens are not awaited. With the defaults (tint 1.5 s, scale 3 s,
			// delay 2 s), the scene switches before the shrink finishes.
			_chuTintMaterial.DOFloat(_chuTintEndFactor, kTintFactorPropID, _chuTintDuration);
			_chuTransform.DOScale(_chuEndScale, _chuScaleDuration).SetEase(Ease.Linear);
			yield return new WaitForSeconds(_enterEventDelay);
			SwitchScene(true, RaceSceneSwitcher.Destination.Next);
		}

		private void PrepareCamera()
		{
			var floater = _camera.floater;
			// The floater is optional and only configured when the camera has one.
			if (floater)
			{
				floater.ApplyPreset(_floaterPreset);
				floater.Run(1);
			}

			_cameraFollower.RemoveAllTargets(kFollowerTargetsRemovalDuration);
			WunderCameraHelper.DoMorphBounds(_camera, _cameraBounds.bounds, _cameraBoundsTransitionDuration);
			// The parallax layer, which PositionSubscene switched off, is registered and
			// re-enabled here.
			_camera.parallax.Add(_parallaxLayer);
			_parallaxLayer.enabled = true;
		}

		private void PrepareDialoguePlayer()
		{
			_dialoguePlayer = _manager.dialoguePlayer;
			_dialoguePlayer.BindEvents(_eventBindings);
		}

		private Vector2 PrepareSurface(float moment)
		{
			var sample = new Vector2(moment, 0);
			var surfaceGenerator = _worldBuilder.surfaceGenerator;
			var surfacePathGenerator = _worldBuilder.surfacePathGenerator;
			var length = _segmentGenerator.length;
			// Applies the predefined segment twice. After each pass sample.x advances by the
			// segment length less 0.001: for example, a length of 20 adds 19.999.
			for (int i = 0; i < 2; i++)
			{
				surfacePathGenerator.SampleOnce(ref sample);
				surfacePathGenerator.Apply(_segmentGenerator, sample);
				sample.x += length - 0.001f;
			}

			// The surface is rebuilt from the moment only after both segment passes.
			surfaceGenerator.Rebuild(moment);
			return sample;
		}

		private void PositionSubscene(float moment)
		{
			// For example, moment 100 with _subsceneMoment 0.5 samples the path at x 100.5. The
			// resulting point becomes this object's position, with z set to 0.
			var sample = new Vector2(moment + _subsceneMoment, 0);
			_worldBuilder.surfacePathGenerator.SampleDeep(ref sample, true);
			_transform.position = sample;
			gameObject.SetActive(true);
			_parallaxLayer.enabled = false;
		}

		private void PrepareEnvironment(float moment)
		{
			HideableHelper<IHideableEnvironmentItem>.Hide(moment);
		}

		private void PrepareMushrooms(float moment)
		{
			var mushroomGenerator = _worldBuilder.mushroomGenerator;
			mushroomGenerator.HideUsualMushroomsAfter(moment);
			mushroomGenerator.HideRainyMushroomsAfter(moment);
			mushroomGenerator.enabled = false;
		}

		private void PreparePowerups(float moment)
		{
			_worldBuilder.powerupGenerator.enabled = false;
			BasePowerup.HideAllAfter(moment);
		}

		private void PrepareObstacles(float moment)
		{
			_worldBuilder.obstacleGenerator.enabled = false;
			BaseObstacle.CancelAllAfter(moment, true);
		}

		private void SwitchScene(bool withEclipse, RaceSceneSwitcher.Destination destination)
		{
			var switcher = _manager.switcher;
			// The switcher is re-enabled because KCEGate_Trigger disabled it on the crash.
			switcher.enabled = true;
			switcher.Switch(destination, withEclipse);
		}

		private void SubscribeChuAnimationController()
		{
			_chuAnimationController.onEndStandup += RunWalkController;
		}

		private void UnsubscribeChuAnimationController()
		{
			_chuAnimationController.onEndStandup -= RunWalkController;
		}

		private void SubscribeCamera()
		{
			_stopZone.onEnter += OnEnterStopZone;
		}

		private void UnsubscribeCamera()
		{
			_stopZone.onEnter -= OnEnterStopZone;
		}
	}
}
