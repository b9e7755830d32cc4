/*
 * Scripts the intro as a timeline. Init builds a paused DOTween sequence from the serialized list
 * of event and delay pairs, and Run plays it. Each callback goes through InvokeEvent to a method
 * that swaps surface generators, moves state points, fades ambience, darkens materials, starts
 * weather or plays a dialogue. Preinit must come before Init, because Init reads the manager and
 * camera that the base fetched. When the common data marks an intro, Preinit suppresses the beach
 * so StartBeach can bring it in later. OnDestroy kills the sequence and sets the sky and darkness
 * materials back to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using BitStrap;
using DG.Tweening;
using DALRITRO.Utilities;

namespace ALDAREX
{
	public class ALDAREX_IntroStage : ALDAREX_BaseStage
	{
		#region Nested types

		/// <summary>
		/// Every value has its own case in InvokeEvent; a value added without a case does nothing
		/// when it fires.
		/// </summary>
		private enum EventName
		{
			HideSwampDecorations,
		    StartCloudy,
		    StartSnow,
		    FadeOutAmbience,
		    TransitSkyToSunny,
		    HideSwampFrontBushes,
		    HideSwampBackBushes,
		    StartBeach,
		    StopGangway,
		    HideGangway,
		    HideSwampRests,
		    HideBeachBushes,
		    RunBossAudio,
		    TransitCameraBounds,
		    TransitGroundToAsh,
		    TransitToDarkness,
		    StartLightning,
		    ShowHorizon,
		    RevealCrow,
		    PlayLeaveSwampDialogue,
		    PlayDarknessDialogue,
		    PlayCrowRevealDialogue,
		}

		[System.Serializable]
		private class EventNameStableEnum : StableEnum<EventName>
		{
			/// <summary>
			/// Lets code assign a plain EventName where the serializable wrapper type is expected.
			/// </summary>
			public static implicit operator EventNameStableEnum (EventName value)
			{
				return new EventNameStableEnum () { _value = value };
			}
		}

		[System.Serializable]
		private class DelayedEventsList : CustomPropertyArray<DelayedEvents> { }

		/// <summary>
		/// One timeline entry. Its delay is in seconds from the moment Run plays the sequence, not
		/// from the previous entry, because PreloadDelayedEvents places it with InsertCallback;
		/// entries with equal delays fire together.
		/// </summary>
		[System.Serializable]
		private struct DelayedEvents
		{
			public EventNameStableEnum eventName;
			public float delay;
		}

		#endregion



		#region Fields

		/// <summary>
		/// List order doesn't matter; only each entry's delay places it on the timeline.
		/// </summary>
		[HeaderAttribute("Other"), SerializeField]
		private DelayedEventsList _delayedEvents;
		[SerializeField]
		private TickableGenerator[] _swampDecorations;
		[SerializeField]
		private SimplePathGenerator _swampBackBushesPath;
		[SerializeField]
		private BaseProceduralSegmentGenerator _zeroSwampBackBushesSurfaceGenerator;
		[SerializeField]
		private SimplePathGenerator _swampFrontBushesPath;
		[SerializeField]
		private BaseProceduralSegmentGenerator _zeroSwampFrontBushesSurfaceGenerator;
		[SerializeField]
		private TickableGenerator[] _swampRests;
		[SerializeField]
		private SimplePathGenerator _beachFrontBushesPath;
		[SerializeField]
		private BaseProceduralSegmentGenerator _beachBushesSurfaceGenerator;
		[SerializeField]
		private BaseProceduralSegmentGenerator _zeroBeachBushesSurfaceGenerator;
		[SerializeField]
		private TickableGenerator[] _gangwayGenerators;
		[SerializeField]
		private TickableGenerator[] _beachGenerators;
		[SerializeField]
		private Transform _swampStopPoint;
		[SerializeField]
		private Transform _beachStopPoint;
		[SerializeField]
		private Transform _beachStartPoint;
		[SerializeField]
		private Transform _ashBorderPoint;
		[SerializeField]
		private SimplePathGenerator _gangwayPathGenerator;
		[SerializeField]
		private BaseAppliableSegmentGenerator _gangwayEndSurfaceGenerator;
		[SerializeField]
		private BaseProceduralSegmentGenerator _gangwayZeroSurfaceGenerator;
		[SerializeField]
		private SimplePathGenerator _groundPathGenerator;
		[SerializeField]
		private TickableGenerator _beachGroundGenerator;
		[SerializeField]
		private TickableGenerator _ashGroundGenerator;
		[SerializeField]
		private BaseProceduralSegmentGenerator _zeroSurfaceGenerator;
		[SerializeField]
		private BaseProceduralSegmentGenerator _ashSurfaceGenerator;
		[SerializeField]
		private BaseAppliableSegmentGenerator _beachBankSegmentGenerator;
		/// <summary>
		/// Disabled by SuppressBeach during the intro and enabled again by the ShowHorizon event.
		/// </summary>
		[SerializeField]
		private SpriteRenderer _oceanSprite;
		[SerializeField]
		private Material[] _cloudMaterials;
		[SerializeField]
		private Material _skyMaterial;

		/// <summary>
		/// Maps normalized darkness time 0..1 to ShadeForce; the coroutine clamps its output to
		/// 0..1.
		/// </summary>
		[HeaderAttribute("Darness Intro"), SerializeField]
		private AnimationCurve _darknessEase = AnimationCurve.Linear(0, 0, 1, 1);
		[SerializeField]
		private float _toDarknessDuration = 15f;
		/// <summary>
		/// Passed, together with the current world moment, to groundSharedData.SetMoments when the
		/// ground turns to ash.
		/// </summary>
		[SerializeField]
		private float _toAshGroundLength = 8f;

		[HeaderAttribute("Ambience Intro"), SerializeField]
		private float _ambienceFadeoutDuration = 25f;

		/// <summary>
		/// Distance past the camera's right anchor where the beach bank is applied. For example, a
		/// right anchor at x 12 puts the bank at x 14.
		/// </summary>
		[SerializeField]
		private float _beachStartOffset = 2f;
		[SerializeField]
		private float _skyToSunnyDuration = 25f;
		[SerializeField]
		private float _cameraTransitionDuration = 5f;

		[HeaderAttribute("Dialogues"), SerializeField]
		private BaseDialogue _leaveSwampDialogue;
		[SerializeField]
		private BaseDialogue _darknessDialogue;
		[SerializeField]
		private BaseDialogue _crowRevealDialogue;

		private WorldBuilder _worldBuilder;
		private WunderCameraAnchors _cameraAnchors;
		private RaceDialoguePlayer _dialoguePlayer;
		/// <summary>
		/// Built paused in Init and started by Run; OnDestroy kills it only while it is still
		/// active.
		/// </summary>
		private Tween _delayedEventsTween;
		/// <summary>
		/// Start alpha of each ambience renderer, captured in Init at the same index as
		/// commonData.ambienceRenderers; it is the starting point of the fade-out.
		/// </summary>
		private float[] _ambienceStartAlphas;

		#endregion


		#region Behaviour Callbacks

		private void OnDestroy()
		{
			if (_delayedEventsTween.IsActive())
			{
				_delayedEventsTween.Kill();
			}
			// Sets sky, cloud and darkness forces back to 0, so the materials don't keep the
			// values the intro left on them.
			ResetMaterials();
		}

		#endregion



		#region Methods

		public override void Preinit(CommonData commonData)
		{
			base.Preinit(commonData);

			// Only the intro starts without the beach; StartBeach brings it in later.
			if (commonData.isIntro)
			{
				SuppressBeach();
			}
		}

		public void Init()
		{
			_worldBuilder = _manager.worldBuilder;
			_cameraAnchors = _camera.anchors;
			_dialoguePlayer = _manager.dialoguePlayer;
			// The sequence is built here but doesn't fire until Run calls Play.
			_delayedEventsTween = PreloadDelayedEvents();

			// Ground slices change smoothly here; the replay in ALDAREX_UsualStage uses Instant
			// mode instead.
			_commonData.groundSharedData.mode = FB_SurfaceSliceSharedData.Mode.Smooth;

			// Stays off until the PlayCrowRevealDialogue event turns generation back on.
			_manager.DisableGameplayGeneration();
			InitAmbiences();
		}

		public override void Run()
		{
			_delayedEventsTween.Play();
		}

		private void InitAmbiences()
		{
			SpriteRenderer[] ambienceRenderers = _commonData.ambienceRenderers;
			int ambienceRenderersCount = ambienceRenderers.Length;
			_ambienceStartAlphas = new float[ambienceRenderersCount];
			for (int i = 0; i < ambienceRenderersCount; i++)
			{
				_ambienceStartAlphas[i] = ambienceRenderers[i].color.a;
			}
		}

		/// <summary>
		/// Moves the beach stop point to the origin and registers it with each beach generator and
		/// the ash ground generator. It then initialises the ground path with
		/// _zeroSurfaceGenerator, which stays loaded until StartBeach loads the ash surface.
		/// </summary>
		private void SuppressBeach()
		{
			_oceanSprite.enabled = false;

			_beachStopPoint.position = Vector3.zero;
			for (int i = 0, cnt = _beachGenerators.Length; i < cnt; i++)
			{
				_beachGenerators[i].AddStatePoint(_beachStopPoint, firstTimeOnly: false);
			}
			_ashGroundGenerator.AddStatePoint(_beachStopPoint, firstTimeOnly: false);

			_groundPathGenerator.Init();
			_groundPathGenerator.LoadGenerator(_zeroSurfaceGenerator);
		}

		[Button(ExecutionMode.Runtime)]
		private void StartBeach()
		{
			// Everything in this method is placed relative to the camera's current right anchor.
			float rightBorder = _cameraAnchors[WunderCamera.Anchor.Right].x;

			Vector3 cameraStartPosition;
			cameraStartPosition = default(Vector3);
			cameraStartPosition.x = rightBorder;
			_beachStartPoint.position = cameraStartPosition;

			for (int i = 0, cnt = _beachGenerators.Length; i < cnt; i++)
			{
				_beachGenerators[i].AddStatePoint(_beachStartPoint, firstTimeOnly: true);
			}

			float startBeachPosition = rightBorder + _beachStartOffset;
			Vector2 startBeachPoint = new Vector2(startBeachPosition, 0f);
			// The point is passed by ref to SampleOnce, and the bank segment is applied at the
			// resulting point.
			_groundPathGenerator.SampleOnce(ref startBeachPoint);
			_groundPathGenerator.Apply(_beachBankSegmentGenerator, startBeachPoint);

			// The front bush path is cut after the bank position before the beach bushes surface
			// is loaded; the ground path then switches to the ash surface.
			_beachFrontBushesPath.DiscardAfter(startBeachPosition);
			_beachFrontBushesPath.LoadGenerator(_beachBushesSurfaceGenerator);
			_groundPathGenerator.LoadGenerator(_ashSurfaceGenerator);
		}

		[Button(ExecutionMode.Runtime)]
		private void StopGangway()
		{
			// The end segment is applied first, and the zero surface is loaded after it, so the
			// gangway path continues from that end.
			_gangwayPathGenerator.Apply(_gangwayEndSurfaceGenerator);
			_gangwayPathGenerator.LoadGenerator(_gangwayZeroSurfaceGenerator);
		}

		[Button(ExecutionMode.Runtime)]
		private void HideGangway()
		{
			for (int i = 0, cnt = _gangwayGenerators.Length; i < cnt; i++)
			{
				_gangwayGenerators[i].enabled = false;
			}
		}

		[Button(ExecutionMode.Runtime)]
		private void HideSwampBackBushes()
		{
			_swampBackBushesPath.LoadGenerator(_zeroSwampBackBushesSurfaceGenerator);
		}

		[Button(ExecutionMode.Runtime)]
		private void HideSwampFrontBushes()
		{
			_swampFrontBushesPath.LoadGenerator(_zeroSwampFrontBushesSurfaceGenerator);
		}

		[Button(ExecutionMode.Runtime)]
		private void HideBeachBushes()
		{
			_beachFrontBushesPath.LoadGenerator(_zeroBeachBushesSurfaceGenerator);
		}

		[Button(ExecutionMode.Runtime)]
		private void HideSwampRests()
		{
			// The stop point goes to the camera's right anchor x with y and z at 0, and every
			// swamp rest generator then gets it as a state point.
			Vector3 stopPointPosition;
			stopPointPosition = default(Vector3);
			stopPointPosition.x = _cameraAnchors[WunderCamera.Anchor.Right].x;
			_swampStopPoint.position = stopPointPosition;

			for (int i = 0, cnt = _swampRests.Length; i < cnt; i++)
			{
				_swampRests[i].AddStatePoint(_swampStopPoint, firstTimeOnly: false);
			}
		}

		[Button(ExecutionMode.Runtime)]
		private void HideSwampDecorations()
		{
			for (int i = 0, cnt = _swampDecorations.Length; i < cnt; i++)
			{
				_swampDecorations[i].enabled = false;
			}
		}

		[Button(ExecutionMode.Runtime)]
		private void TransitSandIntoAsh()
		{
			Vector3 ashBorderPosition;
			ashBorderPosition = default(Vector3);
			// The world's current moment becomes the sand to ash border. The ash generator gets it
			// first-time-only, the beach ground gets it every time, and the shared ground data
			// gets the moment and _toAshGroundLength.
			float moment = _worldBuilder.moment;
			ashBorderPosition.x = moment;
			_ashBorderPoint.position = ashBorderPosition;

			_ashGroundGenerator.AddStatePoint(_ashBorderPoint, firstTimeOnly: true);
			_beachGroundGenerator.AddStatePoint(_ashBorderPoint, firstTimeOnly: false);

			_commonData.groundSharedData.SetMoments(moment, _toAshGroundLength);
		}

		[Button(ExecutionMode.Runtime)]
		private void FadeOutAmbience()
		{
			StartCoroutine(AmbienceFadeOutCoroutine());
		}

		private System.Collections.IEnumerator AmbienceFadeOutCoroutine()
		{
			float time = 0f;
			SpriteRenderer[] renderers = _commonData.ambienceRenderers;
			int count = renderers.Length;

			// Needs Init to have filled _ambienceStartAlphas. Each renderer's alpha runs from its
			// start value toward 0; for example, start alpha 0.8 over 25 s gives 0.4 at 12.5 s.
			// The last frame can end before dt reaches 1, so HideAmbience disables the renderers
			// afterwards.
			while (time <= _ambienceFadeoutDuration)
			{
				float dt = time / _ambienceFadeoutDuration;

				for (int i = 0; i < count; i++)
				{
					float value = Mathf.Lerp(_ambienceStartAlphas[i], kAmbienceMinAlpha, dt);
					renderers[i].SetAlpha(value);
				}

				time += Time.deltaTime;

				yield return null;
			}

			HideAmbience();
		}

		private void TransitCameraBounds()
		{
			_camera.DoMorphBounds(_commonData.beachCameraBounds.bounds, _cameraTransitionDuration);
		}

		[Button(ExecutionMode.Runtime)]
		private void TransitToDarkness()
		{
			StartCoroutine(TransitionToDarknessCoroutine());
		}

		private System.Collections.IEnumerator TransitionToDarknessCoroutine()
		{
			float time = 0f;
			Material[] materials = _commonData.darknessMaterials;
			int count = materials.Length;


			// Every darkness material gets the clamped curve value each frame. The loop can stop
			// before dt reaches 1, so the force is then set to exactly 1.
			while (time <= _toDarknessDuration)
			{
				float dt = time / _toDarknessDuration;
				float value = Mathf.Clamp01(_darknessEase.Evaluate(dt));

				for (int i = 0; i < count; i++)
				{
					materials[i].SetFloat(kShadeForcePropID, value);
				}

				time += Time.deltaTime;

				yield return null;
			}

			for (int i = 0; i < count; i++)
			{
				materials[i].SetFloat(kShadeForcePropID, kMaterialMaxForce);	
			}
		}

		[Button(ExecutionMode.Runtime)]
		private void TransitSkyToSunny()
		{
			// Tweens a local force from 0 to 1 over _skyToSunnyDuration, and each step is passed
			// to the sky and cloud materials.
			float force = 0f;
			DOTween.To(() => force, x =>
			{
				force = x;
				SetSkySunnyForce(force);
			}, 1f, _skyToSunnyDuration);
		}

		private void SetSkySunnyForce(float force)
		{
			_skyMaterial.SetFloat(kSunnyForcePropID, force);
			for (int i = 0, cnt = _cloudMaterials.Length; i < cnt; i++)
			{
				_cloudMaterials[i].SetFloat(kSunnyForcePropID, force);	
			}
		}

		[Button(ExecutionMode.Runtime)]
		private void StartCloudyWeather()
		{
			// The as cast skips a weather that is missing or of another type. BeyondEdge mode is
			// set only here; the usual stage leaves the mode as it is.
			Weather.Cloudy cloudy = _weatherController.Get(Weather.WeatherType.Cloudy) as Weather.Cloudy;
			if (cloudy)
			{
				cloudy.mode = Weather.Cloudy.Mode.BeyondEdge;
				cloudy.state = true;
			}
		}

		[Button(ExecutionMode.Runtime)]
		private void StartSnowWeather()
		{
			Weather.Snow snow = _weatherController.Get(Weather.WeatherType.Snow) as Weather.Snow;
			if (snow)
			{
				// No prewarm, so the snow starts falling visibly during the intro; the replay in
				// ALDAREX_UsualStage prewarms instead.
				snow.SetPrewarmState(false);
				snow.state = true;
			}
		}

		private void ShowHorizon()
		{
			_oceanSprite.enabled = true;
		}

		private void PlayDialogue(BaseDialogue dialogue)
		{
			_dialoguePlayer.Play(dialogue);
		}

		private void RunBossAudio()
		{
			// Swamp music stops before the boss music starts.
			ALDAREX_AudioContoller audio = _commonData.audioController;
			audio.StopSwamp();
			audio.RunBoss();
		}

		private Tween PreloadDelayedEvents()
		{
			Sequence sequence = DOTween.Sequence();

			// delayedEvent is declared inside the loop, so each lambda captures its own copy and
			// fires its own event.
			DelayedEvents[] delayedEvents = _delayedEvents.list;
			for (int i = 0, cnt = delayedEvents.Length; i < cnt; i++)
			{
				DelayedEvents delayedEvent = delayedEvents[i];
				sequence.InsertCallback(delayedEvent.delay, () => InvokeEvent((EventName)delayedEvent.eventName));
			}

			// DOTween sequences play on their own by default; pausing keeps every callback waiting
			// until Run.
			sequence.Pause();

			return sequence;
		}

		/// <summary>
		/// Runs one timeline event; TransitGroundToAsh goes to TransitSandIntoAsh, and RevealCrow
		/// calls the crow directly.
		/// </summary>
		private void InvokeEvent(EventName eventName)
		{
			switch (eventName)
			{
				case EventName.FadeOutAmbience:
					FadeOutAmbience();
					return;

				case EventName.HideBeachBushes:
					HideBeachBushes();
					return;

				case EventName.HideGangway:
					HideGangway();
					return;

				case EventName.HideSwampBackBushes:
					HideSwampBackBushes();
					return;

				case EventName.HideSwampFrontBushes:
					HideSwampFrontBushes();
					return;

				case EventName.HideSwampDecorations:
					HideSwampDecorations();
					return;

				case EventName.HideSwampRests:
					HideSwampRests();
					return;

				case EventName.StartBeach:
					StartBeach();
					return;

				case EventName.StartLightning:
					StartLightning();
					return;

				case EventName.StartCloudy:
					StartCloudyWeather();
					return;

				case EventName.StartSnow:
					StartSnowWeather();
					return;

				case EventName.StopGangway:
					StopGangway();
					return;

				case EventName.ShowHorizon:
					ShowHorizon();
					return;

				case EventName.RunBossAudio:
					RunBossAudio();
					return;

				case EventName.TransitCameraBounds:
					TransitCameraBounds();
					return;

				case EventName.TransitGroundToAsh:
					TransitSandIntoAsh();
					return;

				case EventName.TransitSkyToSunny:
					TransitSkyToSunny();
					return;

				case EventName.TransitToDarkness:
					TransitToDarkness();
					return;

				case EventName.RevealCrow:
					_commonData.crow.Reveal();
					return;

				case EventName.PlayLeaveSwampDialogue:
					PlayDialogue(_leaveSwampDialogue);
					return;

				case EventName.PlayDarknessDialogue:
					PlayDialogue(_darknessDialogue);
					return;

				case EventName.PlayCrowRevealDialogue:
					PlayDialogue(_crowRevealDialogue);
					// Gameplay generation, disabled in Init, starts again together with the crow
					// reveal dialogue.
					_manager.EnableGameplayGeneration();
					return;
			}
		}

		private void ResetMaterials()
		{
			SetSkySunnyForce(0f);
			foreach (var material in _commonData.darknessMaterials)
			{
				material.SetFloat(kShadeForcePropID, kMaterialMinForce);
			}
		}

		#endregion
	}
}
