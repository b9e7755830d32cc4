using System;
using System.Reflection;
using Reactions;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>A race's ReactionController as its scene holds it: a distance-marker aspect (priority 1) and a horn aspect (priority 2), one dialogue player with Chu as speaker.</summary>
	[Collection("Engine")]
	public class ReactionTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		private readonly WheelVehicleController vehicle;
		private readonly SimpleTextSpeechBubble bubble;
		private readonly Text bubbleText;
		private readonly RaceDialoguePlayer player;
		private readonly ReactionController controller;
		private readonly ReactionAspectHolderList aspects;

		// The race's lines in the localization sheets the Resources folder holds; the reactions started as the race starts them.
		public ReactionTests()
		{
			Resources.Register(Localization.Options.kFilePath, new TextAsset("{\"spreadsheets\":[\"Race\"]}"));
			Resources.Register("Localization/Race", new TextAsset("Key,Description,Reserved,English\nmarker,,,Three to go!\nhorn,,,Beep beep!\n"));
			// OptionsManager (the server's language) listens to HardwareManager, which needs the InputManager prefab.
			GameObject inputPrefab = EngineLoop.CreatePrefab("InputManager");
			inputPrefab.AddComponent<InputManager>();
			Resources.Register("Prefabs/Managers/InputManager", inputPrefab);
			// An English system (the options' first language is the system's).
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
			System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
			LocalizationManager manager = LocalizationManager.I;
			System.Globalization.CultureInfo.CurrentUICulture = culture;

			// The vehicle as the race's loader leaves it (not woken here): drivers seated, horn silent.
			GameObject vehicleObject = new GameObject("Vehicle");
			vehicleObject.SetActive(false);
			this.vehicle = vehicleObject.AddComponent<WheelVehicleController>();
			VehicleHornController horn = vehicleObject.AddComponent<VehicleHornController>();
			horn.isAllowed = false;
			Set(this.vehicle, "_hornController", horn);
			Set(this.vehicle, "_chuDriver", vehicleObject.AddComponent<ChuDriverController>());
			Set(this.vehicle, "_broDriver", vehicleObject.AddComponent<BroDriverController>());

			// Chu and its speech bubble.
			GameObject chuObject = new GameObject("Chu");
			Speaker chu = chuObject.AddComponent<Speaker>();
			Set(chu, "_speakerName", SpeakerName.Chu);
			this.bubble = chuObject.AddComponent<SimpleTextSpeechBubble>();
			this.bubbleText = new GameObject("BubbleText").AddComponent<Text>();
			Set(this.bubble, "_localizableTarget", this.bubbleText);
			Set(this.bubble, "_positioner", Positioner());
			chu.speechBubble = this.bubble;

			// The reaction controller and its aspects.
			GameObject root = new GameObject("Reactions");
			root.SetActive(false);
			this.player = root.AddComponent<RaceDialoguePlayer>();
			ReactionPoseDispatcher poseDispatcher = root.AddComponent<ReactionPoseDispatcher>();
			Set(poseDispatcher, "_eventBindings", new BaseDialogEventBindingList());
			DistanceMarkerReactionAspect markerAspect = root.AddComponent<DistanceMarkerReactionAspect>();
			CountDialogueContainer counts = ScriptableObject.CreateInstance<CountDialogueContainer>();
			BaseDialogueArray middle = new BaseDialogueArray();
			Set(middle, "_list", new BaseDialogue[] { Line("marker", 1f) });
			Set(counts, "_middleDialogues", middle);
			Set(markerAspect, "_doneCountDialogues", counts);
			HornReactionAspect hornAspect = root.AddComponent<HornReactionAspect>();
			DialogueContainer hornLines = ScriptableObject.CreateInstance<DialogueContainer>();
			BaseDialogueArray hornArray = new BaseDialogueArray();
			Set(hornArray, "_list", new BaseDialogue[] { Line("horn", 2f) });
			Set(hornLines, "_list", hornArray);
			Set(hornAspect, "_dialogues", hornLines);
			Set(markerAspect, "_silenceProbability", 0f);
			Set(hornAspect, "_silenceProbability", 0f);
			this.aspects = new ReactionAspectHolderList();
			this.aspects.Add(new ReactionAspectHolder { priority = 1, aspect = markerAspect });
			this.aspects.Add(new ReactionAspectHolder { priority = 2, aspect = hornAspect });
			this.controller = root.AddComponent<ReactionController>();
			Set(this.controller, "_dialoguePlayer", this.player);
			Set(this.controller, "_poseDispatcher", poseDispatcher);
			Set(this.controller, "_aspects", this.aspects);
			root.SetActive(true);
			EngineLoop.Step(kDeltaTime);

			// As the race manager starts it, with the vehicle loaded; the seated driver then speaks through the player.
			this.controller.Init(new ReactionController.Dependency { vehicle = this.vehicle });
			this.player.AddSpeaker(chu);
		}

		[Fact]
		public void AHigherPriorityReactionCutsInAndALowerOneWaitsUntilTheLineEnds()
		{
			// A marker passed: its line plays on the free this.player.
			PassMarker();
			EngineLoop.Step(kDeltaTime);
			Assert.Equal("Three to go!", this.bubbleText.text);
			Assert.True(this.player.isPlaying);

			// The horn (priority 2) cuts the marker line off.
			this.vehicle.Horn();
			EngineLoop.Step(kDeltaTime);
			Assert.Equal("Beep beep!", this.bubbleText.text);

			// A second later, another marker (priority 1) does not cut the horn line, nor does a second horn (equal priority).
			EngineLoop.Run(60, kDeltaTime);
			PassMarker();
			this.vehicle.Horn();
			EngineLoop.Step(kDeltaTime);
			Assert.Equal("Beep beep!", this.bubbleText.text);

			// The first horn line ends after its two seconds; the player is free and the next marker speaks again.
			EngineLoop.Run(65, kDeltaTime);
			Assert.False(this.player.isPlaying);
			Assert.False(this.bubble.isShown);
			PassMarker();
			EngineLoop.Step(kDeltaTime);
			Assert.Equal("Three to go!", this.bubbleText.text);
			Assert.True(this.bubble.isShown);
		}

		[Fact]
		public void AnAspectSwitchedOffOrAControllerDisabledPlaysNothing()
		{
			// The horn aspect switched off (as a mirage switches the pose aspects off): the horn stays silent, the marker still speaks.
			this.aspects[1].aspect.enabled = false;
			this.vehicle.Horn();
			EngineLoop.Step(kDeltaTime);
			Assert.False(this.player.isPlaying);
			PassMarker();
			EngineLoop.Step(kDeltaTime);
			Assert.Equal("Three to go!", this.bubbleText.text);

			// A disabled controller refuses every line.
			this.player.Stop();
			this.controller.enabled = false;
			PassMarker();
			EngineLoop.Step(kDeltaTime);
			Assert.False(this.player.isPlaying);
		}

		/// <summary>The bubble's positioner on the race's overlay canvas, its frame and four arrows.</summary>
		private static SideSpeechBubblePositioner Positioner()
		{
			GameObject canvas = new GameObject("Canvas");
			canvas.AddComponent<RectTransform>();
			canvas.AddComponent<Canvas>();
			GameObject bubbleRoot = new GameObject("Bubble");
			bubbleRoot.transform.SetParent(canvas.transform, false);
			bubbleRoot.AddComponent<RectTransform>();
			SideSpeechBubblePositioner positioner = bubbleRoot.AddComponent<SideSpeechBubblePositioner>();
			GameObject frame = new GameObject("Frame");
			frame.transform.SetParent(bubbleRoot.transform, false);
			Set(positioner, "_frame", frame.AddComponent<RectTransform>());
			Set(positioner, "_bubbleTransform", bubbleRoot.GetComponent<RectTransform>());
			foreach (string arrow in new[] { "_upArrow", "_downArrow", "_leftArrow", "_rightArrow" })
			{
				GameObject arrowObject = new GameObject(arrow);
				arrowObject.transform.SetParent(frame.transform, false);
				Set(positioner, arrow, arrowObject.AddComponent<SpeechBubbleArrow>());
			}
			return positioner;
		}

		/// <summary>A distance marker the vehicle's body drives through (the engine's trigger message).</summary>
		private static void PassMarker()
		{
			SimpleDistanceMarker marker = new GameObject("Marker").AddComponent<SimpleDistanceMarker>();
			marker.Init(1, 5);
			GameObject body = new GameObject("Body");
			body.tag = "VehicleBody";
			BoxCollider2D collider = body.AddComponent<BoxCollider2D>();
			typeof(BaseDistanceMarker).GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(marker, new object[] { collider });
		}

		/// <summary>A one-phrase dialogue said by Chu, enabled as the engine enables a loaded asset.</summary>
		private static Dialogue Line(string key, float autoSkipTime)
		{
			Phrase phrase = new Phrase();
			Set(phrase, "_speakerName", (SpeakerNameStableEnum)SpeakerName.Chu);
			Set(phrase, "_localizationKey", key);
			Dialogue dialogue = ScriptableObject.CreateInstance<Dialogue>();
			BaseDialogue.PhraseList phrases = new BaseDialogue.PhraseList();
			Set(phrases, "_list", new[] { phrase });
			Set(dialogue, "_phrases", phrases);
			Set(dialogue, "_autoSkipTime", autoSkipTime);
			typeof(BaseDialogue).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialogue, null);
			return dialogue;
		}

	}
}
