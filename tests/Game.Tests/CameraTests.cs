using System;
using System.Reflection;
using WunderCameraExtra;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceParallaxTests : SaveFolderTest
	{
		// RMR's salt piles layer (factor 0.8 across, 1 up) keeps a fifth of the rig's move across as the rig follows the car
		// (the race played from RML by typed lines).
		[Fact]
		public void ARaceParallaxLayerMovesByItsFactorWithTheRig()
		{
			System.IO.TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				MasterMenuInternal.MasterMenuController controller = EffectLevelTests.BootInLanding(typed,
					slot => slot.persistentBiomeData.rm.landing.sceneState = DALRITRO.Landings.RML_SceneState.Usual, BiomeName.RockyMountains);
				EffectLevelTests.PlayToRace(typed, controller, SceneName.RML, SceneName.RMR);
				Transform rig = BaseRaceManager.I.camera.transform;
				Transform layer = BaseRaceManager.I.cameraParallax["SaltPiles"].transform;
				Vector3 rigStart = rig.position, layerStart = layer.position;
				EngineLoop.RunUntil(() => false, 1f / 60f, 300);
				Assert.True(rig.position.x - rigStart.x > 5f);
				Assert.Equal((rig.position.x - rigStart.x) * 0.2f, layer.position.x - layerStart.x, 2);
				Assert.Equal(layerStart.y, layer.position.y, 3);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}

	/// <summary>The WunderCamera rig as a race scene holds it (slave camera with anchors, guide, encloser) with a follower and a shaker as its late effectors and the parallax as its subordinate.</summary>
	[Collection("Engine")]
	public class CameraTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		private readonly WunderCamera camera;
		private readonly WunderCameraFollower follower;
		private readonly WunderCameraShaker shaker;
		private readonly WunderCameraParallax parallax;
		private readonly Camera view;

		public CameraTests()
		{
			GameObject root = new GameObject("WunderCamera");
			root.SetActive(false);
			GameObject slave = Child(root, "Slave");
			this.view = slave.AddComponent<Camera>();
			this.view.orthographic = true;
			slave.AddComponent<WunderCameraSlave>();
			slave.AddComponent<WunderCameraAnchors>();
			Child(root, "Guide", true).AddComponent<WunderCameraGuide>();
			Child(root, "Encloser", true).AddComponent<WunderCameraEncloser>();
			this.follower = root.AddComponent<WunderCameraFollower>();
			this.shaker = root.AddComponent<WunderCameraShaker>();
			WunderCamera.EffectorList effectors = new WunderCamera.EffectorList();
			effectors.Add(this.follower);
			effectors.Add(this.shaker);
			this.camera = root.AddComponent<WunderCamera>();
			Set(this.camera, "_lateEffectors", effectors);
			this.parallax = root.AddComponent<WunderCameraParallax>();
			WunderCamera.SubordinateList subordinates = new WunderCamera.SubordinateList();
			subordinates.Add(this.parallax);
			Set(this.camera, "_lateSubordinates", subordinates);
			root.SetActive(true);
			EngineLoop.Step(kDeltaTime);
		}

		[Fact]
		public void TheFollowerPullsTheRigToItsTargetAndLetsGoWhenTheTargetIsRemoved()
		{
			Transform chu = new GameObject("Chu").transform;
			chu.position = new Vector3(10f, 4f, 0f);

			// As a scene's camera controller follows Chu: each frame keeps 90% of the way left.
			TransformFollowerTarget target = this.follower.AddTarget(chu);
			EngineLoop.Step(kDeltaTime);
			Assert.Equal(1f, this.camera.transform.position.x, 3);
			Assert.Equal(0.4f, this.camera.transform.position.y, 3);
			EngineLoop.Run(90, kDeltaTime);
			Assert.Equal(10f, this.camera.transform.position.x, 1);
			Assert.Equal(4f, this.camera.transform.position.y, 1);
			// The rendering camera sits on the rig; the anchors frame it.
			Assert.Equal(this.camera.transform.position.x, this.view.transform.position.x, 3);
			Assert.Equal(this.camera.transform.position.x, this.camera.anchors[WunderCamera.Anchor.Center].x, 3);

			// Removed, the target no longer pulls: the rig stays where it is while Chu moves on.
			this.follower.RemoveTarget(target);
			Vector3 left = this.camera.transform.position;
			chu.position = new Vector3(30f, 4f, 0f);
			EngineLoop.Run(30, kDeltaTime);
			Assert.Equal(left, this.camera.transform.position);
		}

		[Fact]
		public void AShakeMovesOnlyTheRenderingCameraAndDiesOutWithItsDuration()
		{
			// As a damage shakes the camera: one second, two swings, upwards first.
			this.shaker.Shake(new Vector2(0f, 2f), 2, 1f, 0f);
			EngineLoop.Run(15, kDeltaTime);
			float rigY = this.camera.transform.position.y;
			Assert.True(this.view.transform.position.y - rigY > 1.5f);
			EngineLoop.Run(30, kDeltaTime);
			Assert.True(this.view.transform.position.y - rigY < -1f);
			Assert.Equal(rigY, this.camera.transform.position.y);

			EngineLoop.Run(20, kDeltaTime);
			Assert.Equal(rigY, this.view.transform.position.y, 3);
		}

		[Fact]
		public void TheFloaterSwaysTheRenderingCameraOnceRunAndFadesOutWhenStopped()
		{
			// As a gate scene starts its float: the preset's sway, faded in over a second.
			WunderCameraFloater floater = this.camera.gameObject.AddComponent<WunderCameraFloater>();
			this.camera.AddEffector(floater);
			WunderCameraFloaterPreset preset = ScriptableObject.CreateInstance<WunderCameraFloaterPreset>();
			preset.amplitude = new Vector2(0f, 1f);
			preset.frequency = new Vector2(0f, 0.5f);
			floater.ApplyPreset(preset);
			EngineLoop.Step(kDeltaTime);
			float rigY = this.camera.transform.position.y;
			Assert.Equal(rigY, this.view.transform.position.y, 3);

			floater.Run(1f);
			EngineLoop.Run(90, kDeltaTime);
			Assert.True(Mathf.Abs(this.view.transform.position.y - rigY) > 0.5f);
			Assert.Equal(rigY, this.camera.transform.position.y);

			floater.Stop(0.5f);
			EngineLoop.Run(40, kDeltaTime);
			Assert.Equal(rigY, this.view.transform.position.y, 3);
		}

		[Fact]
		public void ZoomScalesTheViewAndARelativeZoomTweensFromTheCurrentZoom()
		{
			float size = this.view.orthographicSize;
			Assert.True(size > 0f);

			// Zoom 2 halves the visible height.
			this.camera.zoom = 2f;
			EngineLoop.Step(kDeltaTime);
			Assert.Equal(size / 2f, this.view.orthographicSize, 3);

			// A set piece zooms out to 0.5 of the current zoom over a second, and back.
			WunderCameraHelper.DoRelativeZoom(this.camera, 0.5f, 1f);
			EngineLoop.Run(70, kDeltaTime);
			Assert.Equal(1f, this.camera.zoom, 3);
			Assert.Equal(size, this.view.orthographicSize, 3);
			WunderCameraHelper.DoRelativeZoom(this.camera, 2f, 1f);
			EngineLoop.Run(70, kDeltaTime);
			Assert.Equal(2f, this.camera.zoom, 3);
		}

		[Fact]
		public void AParallaxLayerMovesWithTheCameraByTheShareItDoesNotKeepToTheWorld()
		{
			// As a set piece registers its far layer with the race's parallax: half kept to the world across, all of it up and down.
			WunderCameraParallaxLayer far = new GameObject("Far").AddComponent<WunderCameraParallaxLayer>();
			far.factor = new Vector2(0.5f, 1f);
			this.camera.parallax.Add(far);
			Assert.Same(far, this.parallax["Far"]);

			this.camera.transform.position = new Vector3(10f, 6f, 0f);
			EngineLoop.Step(kDeltaTime);
			Assert.Equal(new Vector3(5f, 0f, 0f), far.transform.position);
			// A point of the layer put there now sits at x 20 once the camera has got there.
			Assert.Equal(-5f, far.GetParallaxOffsetX(20f), 3);

			// A switched-off layer stays where it is and takes up the camera's later moves only.
			far.enabled = false;
			this.camera.transform.position = new Vector3(30f, 6f, 0f);
			EngineLoop.Step(kDeltaTime);
			far.enabled = true;
			this.camera.transform.position = new Vector3(32f, 6f, 0f);
			EngineLoop.Step(kDeltaTime);
			Assert.Equal(new Vector3(6f, 0f, 0f), far.transform.position);
		}

		[Fact]
		public void AZoneZoomsTheCameraWhileItsTriggerIsInsideUnlessTheTriggerIsRaisedToTheZonesLevel()
		{
			// The rig's trigger (as a race leaves it before any crash) and a zone zooming to half.
			GameObject triggerObject = Child(this.camera.gameObject, "Trigger");
			Collider2D triggerCollider = triggerObject.AddComponent<BoxCollider2D>();
			WunderCameraTrigger trigger = triggerObject.AddComponent<WunderCameraTrigger>();
			trigger.camera = this.camera;
			trigger.level = WunderCameraHelper.TriggerLevel.NonePartly;
			GameObject zoneObject = new GameObject("Zone");
			zoneObject.SetActive(false);
			zoneObject.AddComponent<BoxCollider2D>();
			ZoomModifier zoom = zoneObject.AddComponent<ZoomModifier>();
			Set(zoom, "_targetZoom", 0.5f);
			Set(zoom, "_enterDuration", 0.5f);
			Set(zoom, "_exitDuration", 0.5f);
			WunderCameraZone zone = zoneObject.AddComponent<WunderCameraZone>();
			WunderCameraZone.ModifierList modifiers = new WunderCameraZone.ModifierList();
			Set(modifiers, "_list", new BaseWunderCameraModifier[] { zoom });
			Set(zone, "_modifiers", modifiers);
			Set(zone, "_level", (WunderCameraHelper.TriggerLevelStableEnum)WunderCameraHelper.TriggerLevel.IfNotCrashed);
			zoneObject.SetActive(true);
			EngineLoop.Step(kDeltaTime);
			Assert.Equal("WunderCameraTrigger", triggerObject.tag);

			Message(zone, "OnTriggerEnter2D", triggerCollider);
			EngineLoop.Run(40, kDeltaTime);
			Assert.Equal(0.5f, this.camera.zoom, 3);
			Message(zone, "OnTriggerExit2D", triggerCollider);
			EngineLoop.Run(40, kDeltaTime);
			Assert.Equal(1f, this.camera.zoom, 3);

			// After a crash the race raises the trigger to IfNotCrashed: the zone no longer takes it.
			trigger.level = WunderCameraHelper.TriggerLevel.IfNotCrashed;
			Message(zone, "OnTriggerEnter2D", triggerCollider);
			EngineLoop.Run(40, kDeltaTime);
			Assert.Equal(1f, this.camera.zoom, 3);
		}

		/// <summary>The engine's trigger message to the component.</summary>
		private static void Message(Component target, string message, Collider2D other)
		{
			target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { other });
		}

		private static GameObject Child(GameObject parent, string name, bool isRect = false)
		{
			GameObject child = new GameObject(name);
			if (isRect)
			{
				child.AddComponent<RectTransform>();
			}
			child.transform.SetParent(parent.transform, false);
			return child;
		}

	}
}
