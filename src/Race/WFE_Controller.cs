/*
 * Turns the rest of a race into a scripted challenge: content ahead of the camera is cleared, the
 * track is regenerated from other prototypes, the vehicle is launched and slid onto a slope, and
 * time is paused at a rock until the player uses a modificator. Init must be called with the
 * vehicle first. It caches the managers and, depending on WFE_Trigger, subscribes to vehicle,
 * obstacle and quest events. Run starts from OnVehicleStateChanged and hands the timed sequence to
 * PrepareGameplayCoroutine. The saved challenge state moves First, then Second, then Finished
 * through UpdatePersistentState. WFE_Helper holds that state enum and the environment tilt, and
 * WFE_Trigger reads the state and main quest counts to decide whether the challenge may or must
 * start.
 */
namespace Race
{
	using System.Collections;
	using DG.Tweening;
	using DALRITRO.Utilities;
	using UnityEngine;
	using UnityEngine.Audio;
	using Weather;

	public class WFE_Controller : MonoBehaviour
	{
		/// <summary>
		/// Fade delay passed to RemoveAllTargets each time the follower changes focus: first to the
		/// bang point, then to the vehicle.
		/// </summary>
		private const float kWunderCameraFollowerDelay = 0.25f;

		/// <summary>
		/// Added to the right camera anchor x in Run to get the moment used for powerups, surface,
		/// environment, mushrooms and camera. Obstacles use the anchor alone.
		/// </summary>
		[SerializeField]
		private float _offset;

		[Header("Camera")]
		[SerializeField]
		private Vector2 _bangCameraOffset = new Vector2(x: 0f, y: 0f);

		[SerializeField]
		private Vector2 _bangCameraInfluence = new Vector2(x: 1f, y: 16f);

		[SerializeField]
		private Vector3 _rideCameraOffset = new Vector3(x: 0f, y: -1f, z: 0f);

		[SerializeField]
		private Vector2 _rideCameraInfluence = new Vector2(x: 1f, y: 1f);

		/// <summary>
		/// Scaled by the vehicle's total mass before being applied as an impulse, so the vehicle's
		/// velocity changes by this amount whatever its mass. For example, mass 2 gives an impulse
		/// of (2, 10) and a velocity change of (1, 5).
		/// </summary>
		[SerializeField]
		private Vector2 _bangVelocity = new Vector2(x: 1f, y: 5f);

		[SerializeField]
		private float _bangTorque = 4f;

		/// <summary>
		/// Written to the vehicle's targetSpeedFactor once the launch phase of
		/// PrepareGameplayCoroutine ends.
		/// </summary>
		[SerializeField]
		private float _slideSpeedFactor = 1.25f;

		[Header("Vehicle")]
		[SerializeField]
		private AudioSource _bangAudio;
		[SerializeField]
		private ParticleSystem _bangParticles;
		[SerializeField]
		private Transform _bangParticlesRoot;
		[SerializeField]
		private BaseDialogue _fallDialogue0;
		[SerializeField]
		private BaseDialogue _fallDialogue1;

		[Header("Generators")]
		[SerializeField]
		private WFE_ModificatorGenerator _modificatorGenerator;
		[SerializeField]
		private WFE_ModificatorStash _modificatorStash;
		[SerializeField]
		private WFE_ObstacleGenerator _rockObstacleGenerator;
		[SerializeField]
		private BaseProceduralSegmentGenerator _surfaceGeneratorPrototype;
		[SerializeField]
		private SimpleSlopeSegmentGenerator _landscapeGeneratorPrototype;
		
		/// <summary>
		/// For each entry, MorphEnvironment lifts or lowers the generator's slices past the moment
		/// along the given tilt in degrees.
		/// </summary>
		[SerializeField]
		private Tiltable[] _tiltableEnvironmentGenerators;
		/// <summary>
		/// Disabled by HideEnvironment when Run starts and never re-enabled here.
		/// </summary>
		[SerializeField]
		private TickableGenerator[] _hiddableEnvironmentGenerators;

		[Header("Bang")]
		[SerializeField]
		private float _flightDuration = 1f;
		[SerializeField]
		private float _flightDelay = 4f;
		[SerializeField]
		private float _cameraDelay = 0.5f;
		[SerializeField]
		private EaseCurve _flightEase = new EaseCurve(EaseCurve.Ease.OutQuad);

		/// <summary>
		/// Assigned directly as the body's velocity, not added as an impulse, when the slide
		/// begins.
		/// </summary>
		[SerializeField]
		private Vector2 _fallVelocity = new Vector2(x: 0f, y: -1f);

		/// <summary>
		/// Added to the point made of the slope start x and the top camera anchor y, to place the
		/// vehicle before it falls.
		/// </summary>
		[SerializeField]
		private Vector2 _fallOffset = new Vector2(x: 0f, y: 0.5f);

		[SerializeField]
		private float _fallAngle = -15f;

		[Header("Tutorial")]
		[SerializeField]
		private BaseDialogue _rockDialogue0;
		[SerializeField]
		private BaseDialogue _rockDialogue1;

		/// <summary>
		/// Put on Chu's audio source for the rock pause; the source's own group is saved and put
		/// back afterwards.
		/// </summary>
		[SerializeField]
		private AudioMixerGroup _unscaledMixerGroup;
		[SerializeField]
		private BaseDialogEventBindingList _eventBindings;

		private BaseRaceManager _manager;
		private WorldBuilder _worldBuilder;
		private RaceSceneSwitcher _sceneSwitcher;
		private BaseRaceAudioController _audioController;
		private RaceUIController _uiController;
		private RaceInventory _inventory;
		private MasterModificatorSlotsController _masterSlotsController;
		private InventoryModificatorSlotsController _slotsController;
		private WunderCamera _camera;
		private WunderCameraAnchors _anchors;
		private WunderCameraExtra.WunderCameraFollower _follower;
		private IGroundSurfaceGenerator _surfaceGenerator;
		private SimplePathGenerator _surfacePathGenerator;
		private SimplePathGenerator _landscapePathGenerator;
		private RaceDialoguePlayer _dialoguePlayer;

		/// <summary>
		/// Kept so OnDestroy can kill the tween if the object goes away mid-flight.
		/// </summary>
		private Tween _flightTween;

		private BaseVehicleController _vehicle;
		private Speaker _chuSpeaker;
		private Animator _chuSpeechBubbleAnimator;
		private AudioSource _chuSpeakerAudioSource;
		/// <summary>
		/// These two hold Chu's original settings between ModifyChuSpeechBubble and
		/// RestoreChuSpeechBubble.
		/// </summary>
		private AudioMixerGroup _initialChuSpeechBubbleAudioMixerGroup;
		private AnimatorUpdateMode _initialChuSpeechBubbleAnimatorMode;
		private Rigidbody2D _vehicleBody;
		private Transform _vehicleTransform;
		/// <summary>
		/// Point on the regenerated surface at the moment. Set by PrepareCamera and read later by
		/// the flight tween and fall placement.
		/// </summary>
		private Vector2 _slopeStartPoint;
		/// <summary>
		/// Set by OnRockTriggerCallback; RockPauseCoroutine polls it every frame.
		/// </summary>
		private bool _isTutorialTriggered;
		/// <summary>
		/// Set at the end of Run. It blocks a second Run and makes UpdatePersistentState a no-op
		/// before the challenge starts.
		/// </summary>
		private bool _isRunning;
		/// <summary>
		/// Copied from the rock generator's limit in Init; OnPass moves to the next scene once the
		/// pass count reaches it.
		/// </summary>
		private int _obstaclesRequiredCount;
		private int _obstaclesPassCount;

		/// <summary>
		/// Exposes the private handler so other code can report the rock; each get returns a new
		/// delegate for the same method.
		/// </summary>
		public System.Action onRockTriggerCallback
		{
			get
			{
				return OnRockTriggerCallback;
			}
		}

		[System.Serializable]
		public struct Tiltable
		{
			[SerializeField]
			private SimpleEnvironmentSurfaceGenerator _generator;

			[SerializeField]
			private float _tilt;

			public SimpleEnvironmentSurfaceGenerator generator
			{
				get { return _generator; }
			}

			public float tilt
			{
				get { return _tilt; }
			}
		}

		/// <summary>
		/// Runs whether or not Init subscribed anything. Removing a handler that was never added
		/// does nothing, and the vehicle and MasterMenu cases are guarded.
		/// </summary>
		private void OnDestroy()
		{
			TweenUtility.KillSafe(_flightTween, false);
			UnsubscribeVehicle();
			UnsubscribeObstacle();
			UnsubscribeQuest();
			DeinitLeaveChallengeButton();
		}

		public void Init(BaseVehicleController vehicle)
		{
			{
				_inventory = UnitySemiSingleton<RaceInventory>.I;
				_manager = UnitySemiSingleton<BaseRaceManager>.I;
				_masterSlotsController = _manager.masterSlotsController;
				_slotsController = _inventory.slotsController;
				_audioController = _manager.audioController;
				_uiController = _manager.uiController;
				_sceneSwitcher = _manager.switcher;
				_worldBuilder = _manager.worldBuilder;
				_surfaceGenerator = _worldBuilder.surfaceGenerator;
				_surfacePathGenerator = _worldBuilder.surfacePathGenerator as SimplePathGenerator;
				_landscapePathGenerator = _surfacePathGenerator.master as SimplePathGenerator;
				_dialoguePlayer = _manager.dialoguePlayer;
				_camera = _manager.camera;
				_anchors = _camera.anchors;
				_follower = _camera.follower;

				_vehicle = vehicle;
				_vehicleBody = _vehicle.bodyRigidbody;
				_vehicleTransform = _vehicle.transform;

				ThrowIf.Object.IsNull(_surfacePathGenerator, "It seems SurfacePathGenerator is not of type 'SimplePathGenerator'");
				ThrowIf.Object.IsNull(_landscapePathGenerator, "It seems there is no LandscapePathGenerator, or it is not of type 'SimplePathGenerator'");

				// Don't spawn ostacles conventional way
				_rockObstacleGenerator.enabled = false;
				// The rock generator stays disabled until PrepareObstacles enables it; its limit
				// is the number of rocks the player must pass.
				_obstaclesRequiredCount = _rockObstacleGenerator.limit;

				_dialoguePlayer.BindEvents(_eventBindings);
			}

			_modificatorGenerator.Init();


			// Both flags are read once, from the saved state and quest counts. If neither holds,
			// nothing subscribes and the controller stays idle.
			bool earlyTrigger = WFE_Trigger.isPossible;
			bool forceTrigger = WFE_Trigger.isRequired;

			if (earlyTrigger || forceTrigger)
			{
				// Fetched here, before any pause.
				GetChuSpeechBubbleComponents();

				SubscribeVehicle();
				SubscribeObstacle();

				// When the trigger is required, keepAlive is set now. When it is only possible,
				// OnQuestCompleted sets keepAlive later, once a main quest completes.
				if (forceTrigger)
				{
					_vehicle.keepAlive = true;
				}
				else
				{
					SubscribeQuest();
				}
			}
		}

		private void Run()
		{
			// For example, with the right anchor at x 100 and an offset of 5, obstacles are
			// cancelled after 100 and everything else is prepared from 105.
			float initialMoment = _anchors[WunderCamera.Anchor.Right].x;
			float moment = initialMoment + _offset;

			PrepareObstacles(initialMoment);
			PreparePowerups(moment);
			PrepareSurface(moment);
			PrepareEnvironment(moment);
			PrepareMushrooms(moment);

			// PrepareCamera must run before PrepareGameplay, because it computes _slopeStartPoint,
			// which the coroutine tweens toward.
			PrepareCamera(moment);
			PrepareGameplay();

			// Auxilliary stuff
			InitLeaveChallengeButton();
			RaceHelper.HideLeaveRaceButton();
			_uiController.HideUI();

			_isRunning = true;
		}

		/// <summary>
		/// The landscape master path is swapped first, then the dependent surface path. Each loads
		/// its new prototype, drops points past the moment and generates 4 units beyond it, so the
		/// rebuilt surface has path to cover its seam.
		/// </summary>
		private void PrepareSurface(float moment)
		{
			const float kGeneratorOverlap = 4f;

			_landscapePathGenerator.LoadGenerator(_landscapeGeneratorPrototype);
			_landscapePathGenerator.DiscardAfter(moment);
			_landscapePathGenerator.GenerateTill(moment + kGeneratorOverlap);

			_surfacePathGenerator.LoadGenerator(_surfaceGeneratorPrototype);
			_surfacePathGenerator.DiscardAfter(moment);
			_surfacePathGenerator.GenerateTill(moment + kGeneratorOverlap);

			_surfaceGenerator.Rebuild(moment);
		}

		private void PrepareEnvironment(float moment)
		{
			// Handle tilt
			for (int i = 0, length = _tiltableEnvironmentGenerators.Length; i < length; ++i)
			{
				var tiltable = _tiltableEnvironmentGenerators[i];
				var generator = tiltable.generator;
				float tilt = tiltable.tilt;
				WFE_Helper.MorphEnvironment(generator, moment, tilt);
			}

			// Hide huge environment background
			HideEnvironment(moment);
		}

		/// <summary>
		/// Hides registered hideable items past the moment, then stops every background generator.
		/// </summary>
		private void HideEnvironment(float moment)
		{
			// Hide known items
			HideableHelper<IHideableEnvironmentItem>.Hide(moment);

			// Hide environment background
			for (int i = 0, length = _hiddableEnvironmentGenerators.Length; i < length; ++i)
			{
				_hiddableEnvironmentGenerators[i].enabled = false;
			}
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
			BasePowerup.HideAllAfter(moment);
			_worldBuilder.powerupGenerator.enabled = false;
		}

		/// <summary>
		/// Cancels conventional obstacles past the bare anchor, turns their generator off and hands
		/// spawning to the rock generator.
		/// </summary>
		private void PrepareObstacles(float moment)
		{
			BaseObstacle.CancelAllAfter(moment, true);
			_worldBuilder.obstacleGenerator.enabled = false;
			_rockObstacleGenerator.enabled = true;
		}

		private void PrepareCamera(float moment)
		{
			// Detect end position of surface where vehicle should land
			_slopeStartPoint = new Vector2(moment, 0);
			_surfacePathGenerator.SampleDeep(ref _slopeStartPoint, true);

			// Transfer camera's focus then to the bang point
			_follower.RemoveAllTargets(kWunderCameraFollowerDelay);
			_follower.AddTarget(
				target: _slopeStartPoint + _bangCameraOffset,
				influence: _bangCameraInfluence);
		}

		private void PrepareGameplay()
		{
			StartCoroutine(PrepareGameplayCoroutine());
		}

		/// <summary>
		/// Vertical velocity is zeroed first, so the upward impulse is not eaten by falling speed.
		/// Horizontal velocity is kept and the bang impulse is added to it.
		/// </summary>
		private void BangVehicle()
		{
			float mass = _vehicle.totalMass;
			
			var belOffset = _bangVelocity * mass;
			float bulkOffet = _bangTorque * mass;

			var velocity = _vehicleBody.velocity;
			velocity.y = 0;
			_vehicleBody.velocity = velocity;
			
			_vehicleBody.AddForce(belOffset, ForceMode2D.Impulse);
			_vehicleBody.AddTorque(bulkOffet, ForceMode2D.Impulse);

			_bangParticlesRoot.position = _vehicleTransform.position; // Not it's child, so it can survive the changing vehicle's state
			_bangParticles.Play();
			_bangAudio.Play();
		}

		/// <summary>
		/// Stops any running dialogue first. In the Finished state nothing new plays.
		/// </summary>
		private void PlayFallDialogue()
		{
			var state = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.wf.challenge.state;

			_dialoguePlayer.Stop();

			switch (state)
			{
				case WFE_Helper.State.First:
					_dialoguePlayer.Play(_fallDialogue0);
					break;

				case WFE_Helper.State.Second:
					_dialoguePlayer.Play(_fallDialogue1);
					break;
			}
		}

		/// <summary>
		/// Same as PlayFallDialogue, but with the rock lines for each state.
		/// </summary>
		private void PlayRockDialogue()
		{
			var state = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.wf.challenge.state;

			_dialoguePlayer.Stop();

			switch (state)
			{
				case WFE_Helper.State.First:
					_dialoguePlayer.Play(_rockDialogue0);
					break;

				case WFE_Helper.State.Second:
					_dialoguePlayer.Play(_rockDialogue1);
					break;

			}

		}

		/// <summary>
		/// Order: bang, wait _flightDuration, freeze and tween X to the slope start, unfreeze, set
		/// the fall velocity, teleport above the slope, wait _cameraDelay, retarget the camera,
		/// silence the race audio, start dialogue and weather, then wait for the rock pause.
		/// </summary>
		private IEnumerator PrepareGameplayCoroutine()
		{
			// At this moment the vehicle is still under control

			BangVehicle();

			yield return new WaitForSeconds(_flightDuration);

			// Prepare head start for the flight
			_vehicle.targetSpeedFactor = _slideSpeedFactor;

			// Concentrate on sliding
			_vehicleBody.constraints = RigidbodyConstraints2D.FreezeAll;
			_vehicleBody.angularVelocity = 0;
			_flightTween = _vehicleTransform
				.DOMoveX(_slopeStartPoint.x, _flightDelay)
				.SetEase(_flightEase);

			yield return _flightTween.WaitForCompletion();

			// At this moment vehicle started sliding
			_vehicleBody.constraints = RigidbodyConstraints2D.None;
			_vehicleBody.velocity = _fallVelocity;

			// For example, a slope start x of 120, a top anchor y of 10 and a fall offset of (0,
			// 0.5) place the vehicle at (120, 10.5), tilted by _fallAngle about Z.
			var topAnchor = _anchors[WunderCamera.Anchor.Top];
			var position = new Vector2(_slopeStartPoint.x, topAnchor.y) + _fallOffset;
			var rotation = Quaternion.AngleAxis(_fallAngle, Vector3.forward);
			_vehicleTransform.SetPositionAndRotation(position, rotation);

			yield return new WaitForSeconds(_cameraDelay);

			// Transfer camera's focus then to the vehicle
			_follower.RemoveAllTargets(kWunderCameraFollowerDelay);
			_follower.AddTarget(
				target: _vehicle.transform,
				influence: _rideCameraInfluence,
				offset: _rideCameraOffset);

			// Stop audio manager
			_audioController.enabled = false;

			PlayFallDialogue();

			StartWindyWeather();
			StartSnowyWeather();

			// Pause until required rock is approached
			yield return StartCoroutine(RockPauseCoroutine());
		}

		/// <summary>
		/// Waits frame by frame for the rock flag, then pauses with the slots switched to unscaled
		/// time and Chu's bubble kept alive. It resumes only after any modificator is used, then
		/// undoes each change.
		/// </summary>
		private IEnumerator RockPauseCoroutine()
		{
			while (!_isTutorialTriggered)
			{
				yield return null;
			}

			SetPrimaryPlayerIfRequired();
			// Must come before Pause, so the bubble's animator and audio keep running on unscaled
			// time while the game is paused.
			ModifyChuSpeechBubble();
			Pause();

			_masterSlotsController.SetStashAndGenerator(_modificatorStash, _modificatorGenerator);

			_slotsController.timeMode = InventoryModificatorSlotsController.TimeMode.Unscaled;
			_slotsController.FreeAllSlots();

			PlayRockDialogue();

			// The using block disposes the wait object once the coroutine moves past it.
			using (WaitAnyModificatorUse wait = new WaitAnyModificatorUse())
			{
				yield return wait;
			}

			_dialoguePlayer.HideSpeechBubble();

			_slotsController.timeMode = InventoryModificatorSlotsController.TimeMode.Scaled;
			Unpause();
			RestoreChuSpeechBubble();
		}

		private void GetChuSpeechBubbleComponents()
		{
			// Retrieve these data in advance, because play of the game will be suspended
			// soon, and then retrieving may be impossible
			_chuSpeaker = _dialoguePlayer.GetSpeaker(SpeakerName.Chu);
			_chuSpeechBubbleAnimator = _chuSpeaker.speechBubble.GetComponent<Animator>();
			_chuSpeakerAudioSource = _chuSpeaker.audioSource;
		}

		/// <summary>
		/// Saves the current values before overwriting them; RestoreChuSpeechBubble relies on this
		/// having run first.
		/// </summary>
		private void ModifyChuSpeechBubble()
		{
			_initialChuSpeechBubbleAnimatorMode = _chuSpeechBubbleAnimator.updateMode;
			_chuSpeechBubbleAnimator.updateMode = AnimatorUpdateMode.UnscaledTime; // Preserve animator tick

			_initialChuSpeechBubbleAudioMixerGroup = _chuSpeakerAudioSource.outputAudioMixerGroup;
			_chuSpeakerAudioSource.outputAudioMixerGroup = _unscaledMixerGroup;
		}

		private void RestoreChuSpeechBubble()
		{
			_chuSpeechBubbleAnimator.updateMode = _initialChuSpeechBubbleAnimatorMode;
			_chuSpeakerAudioSource.outputAudioMixerGroup = _initialChuSpeechBubbleAudioMixerGroup;
		}

		/// <summary>
		/// Advances First to Second and Second to Finished; Finished is left as is. It is called on
		/// a crash after Run and on leaving the challenge.
		/// </summary>
		private void UpdatePersistentState()
		{
			if (!_isRunning)
			{
				return;
			}

			var challenge = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.wf.challenge;

			switch (challenge.state)
			{
				case WFE_Helper.State.First:
					challenge.state = WFE_Helper.State.Second;
					break;

				case WFE_Helper.State.Second:
					challenge.state = WFE_Helper.State.Finished;
					break;
			}
		}

		/// <summary>
		/// The as cast gives null if the type differs, and the Unity bool check then skips it.
		/// </summary>
		private void StartWindyWeather()
		{
			var weather = _manager.weatherController.Get(WeatherType.Windy) as Windy;
			if (weather)
			{
				weather.state = true;
			}
		}

		private void StartSnowyWeather()
		{
			var weather = _manager.weatherController.Get(WeatherType.Snow) as Snow;
			if (weather)
			{
				weather.SetPrewarmState(false);
				weather.state = true;
			}
		}

		/// <summary>
		/// Hides the UI and locks the master menu before moving to the next scene.
		/// </summary>
		private void SwitchToNextScene()
		{
			HideUI();
			_sceneSwitcher.Switch(RaceSceneSwitcher.Destination.Next, true);
		}

		private void HideUI()
		{
			_uiController.HideUI();
			UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect, MasterMenu.ResourceAspect>.I.Lock();
		}

		/// <summary>
		/// Only a Secondary co-op state is changed, to Primary; other states are left alone.
		/// </summary>
		private void SetPrimaryPlayerIfRequired()
		{
			var master = UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I;
			if (master.state == CoopState.Secondary)
			{
				master.state = CoopState.Primary;
			}
		}

		private void OnRockTriggerCallback()
		{
			_isTutorialTriggered = true;
		}
		
		private void OnLeaveChallenge()
		{
			UpdatePersistentState();
			_sceneSwitcher.Switch(RaceSceneSwitcher.Destination.Current, true);
		}

		/// <summary>
		/// Counts only rock passes that did not fail; null is ignored. With a limit of 3, the third
		/// good rock pass moves to the next scene.
		/// </summary>
		private void OnPass(BaseUsualObstacle obstacle)
		{
			if (obstacle != null && obstacle.passState != UsualObstaclePassState.Failure && obstacle.type == UsualObstacleType.Rock)
			{
				_obstaclesPassCount += 1;

				if (_obstaclesPassCount >= _obstaclesRequiredCount)
				{
					SwitchToNextScene();
				}
			}
		}

		/// <summary>
		/// isRequired is read again here, so it reflects quest progress made since Init. A Crashed
		/// state after Run advances the saved challenge state.
		/// </summary>
		private void OnVehicleStateChanged(VehicleState state)
		{
			if (state == VehicleState.Crashed_Alive && WFE_Trigger.isRequired && !_isRunning)
			{
				Run();
			}

			if (state == VehicleState.Crashed && _isRunning)
			{
				UpdatePersistentState();
			}
		}

		/// <summary>
		/// Uses Unity's bool conversion, so a destroyed or null quest is ignored; only the main
		/// quest keeps the vehicle alive.
		/// </summary>
		private void OnQuestCompleted(Quest quest)
		{
			if (quest && quest.isMain)
			{
				_vehicle.keepAlive = true;
			}
		}

		private void SubscribeVehicle()
		{
			_vehicle.onStateChanged += OnVehicleStateChanged;
		}

		private void SubscribeObstacle()
		{
			UsualObstaclePassInformer.onPass += OnPass;
		}

		private void SubscribeQuest()
		{
			QuestManager.onQuestCompleted += OnQuestCompleted;
		}

		private void UnsubscribeVehicle()
		{
			if (null != _vehicle)
			{
				_vehicle.onStateChanged -= OnVehicleStateChanged;
			}
		}

		private void UnsubscribeObstacle()
		{
			UsualObstaclePassInformer.onPass -= OnPass;
		}

		private void UnsubscribeQuest()
		{
			QuestManager.onQuestCompleted -= OnQuestCompleted;
		}

		public void Callback_ShowInventory()
		{
			// Unlock all modificators since the player has difference to check all of them,
			// and forget, if they are locked.
			_inventory.UnlockModificators();
			_inventory.ShowBag(false);
			UnityAutoSingleton<GumManager, UnityAutoSingleton.MortalAspect, GumManager.ResourceAspect>.I.Show(false);
		}

		/// <summary>
		/// Unpause unlocks the menu and resumes time, but does not show the UI again.
		/// </summary>
		private void Pause()
		{
			_uiController.HideUI();
			UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect, MasterMenu.ResourceAspect>.I.Lock();
			UnityAutoSingleton<TimeManager, UnityAutoSingleton.ImmortalAspect>.I.Pause();
		}

		private void Unpause()
		{
			UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect, MasterMenu.ResourceAspect>.I.Unlock();
			UnityAutoSingleton<TimeManager, UnityAutoSingleton.ImmortalAspect>.I.Unpause();
		}

		/// <summary>
		/// The handler added here is removed in DeinitLeaveChallengeButton from OnDestroy.
		/// </summary>
		private void InitLeaveChallengeButton()
		{
			var leaveButton = UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect, MasterMenu.ResourceAspect>.I.leaveChallengeButton;
			leaveButton.state = true;
			leaveButton.onLeave += OnLeaveChallenge;
		}

		private void DeinitLeaveChallengeButton()
		{
			// Skipped once the MasterMenu singleton reports it is destroyed, so teardown does not
			// reach for it.
			if (!UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect>.isDestroyed)
			{
				var leaveButton = UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect, MasterMenu.ResourceAspect>.I.leaveChallengeButton;
				leaveButton.state = false;
				leaveButton.onLeave -= OnLeaveChallenge;
			}
		}
	}

	public static class WFE_Helper
	{
		/// <summary>
		/// Saved challenge progress. It only moves forward through UpdatePersistentState.
		/// </summary>
		public enum State
		{
			First,
			Second,
			Finished
		}

		/// <summary>
		/// Pooled slices are skipped. Each live slice past the moment is shifted by its world
		/// distance times tan of the angle; with moment 100, angle -15 and a slice at x 110, local
		/// y drops by about 2.68. Repeated calls add up.
		/// </summary>
		public static void MorphEnvironment(SimpleEnvironmentSurfaceGenerator generator, float moment, float angleDegrees)
		{
			float angleRadians = angleDegrees * Mathf.Deg2Rad;
			var slices = generator.allSlices;
			for (int i = 0, length = slices.Length; i < length; ++i)
			{
				var slice = slices[i];

				if (slice.isInPool)
				{
					continue;
				}

				var transform = slice.transform;
				var position = transform.position;
				var lp = transform.localPosition;
				float x = position.x;

				if (x > moment)
				{
					float y = (x - moment) * Mathf.Tan(angleRadians);
					lp.y += y;
					transform.localPosition = lp;
				}
			}
		}
	}

	/// <summary>
	/// In each state isPossible needs one completed main quest fewer than isRequired, plus an
	/// active main quest. In First, 1 completed is enough for possible and 2 make it required;
	/// Finished yields false for both.
	/// </summary>
	public static class WFE_Trigger
	{
		private const int kFirstEncounterQuestCount = 2;
		private const int kSecondEncounterQuestCount = 3;

		public static bool isPossible
		{
			get
			{
				var state = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.wf.challenge.state;
				var questManager = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I;

				switch (state)
				{
					case WFE_Helper.State.First:
						return questManager.completedMainQuestCount >= 1 && questManager.mainQuest != null;

					case WFE_Helper.State.Second:
						return questManager.completedMainQuestCount >= 2 && questManager.mainQuest != null;

					default:
						return false;
				}
			}
		}

		public static bool isRequired
		{
			get
			{
				var state = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.wf.challenge.state;
				var quest = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I;

				switch (state)
				{
					case WFE_Helper.State.First:
						return quest.completedMainQuestCount >= 2;

					case WFE_Helper.State.Second:
						return quest.completedMainQuestCount >= 3;

					default:
						return false;
				}
			}
		}
	}
}
