// The meteorite challenge (RME): three yokes turn the water into the crater, the water cools the meteorite, the crane's
// bucket catches it and takes it out. The physics contacts are the messages the engine would send.
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class EventCraneTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// RME loaded from the booted start, the scene's water puzzle set in it. Turning the red yoke asks for low water,
		// which waits for the flow to hit the crater (ten particle hits); the water then rises and the meteorite still
		// steams. The green yoke raises it to medium (steam off: cooled), the yellow to high (the meteorite floats,
		// dynamic). The water pouring into the bucket fills it (heavier, its block collider on); the bucket catches the
		// meteorite, so the water dropping back leaves it floating; taken out of the bucket's zone, the challenge is won.
		[Fact]
		public void TheYokesRaiseTheWaterThatCoolsTheMeteoriteWhichTheBucketTakesOut()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				EventScenes.Boot();
				SceneLoadManager.I.LoadScene(SceneName.RME);
				Assert.True(EngineLoop.RunUntil(() => RME_Manager.I != null, kDeltaTime, 10));
				EventScenes.Frames(5);
				RME_Manager manager = RME_Manager.I;
				manager.RaiseChallengeStartedEvent();

				GameObject root = new GameObject("Crater");
				root.SetActive(false);
				RME_Meteorite meteorite = Part<RME_Meteorite>(root, "Meteorite", "_waterTrigger", Collider(root, "WaterTrigger"));
				BoxCollider2D meteoriteBody = meteorite.gameObject.AddComponent<BoxCollider2D>();
				RME_CraterCounter crater = Part<RME_CraterCounter>(root, "CraterCounter", "_collider", Collider(root, "CraterCollider"));
				GameObject waterBody = new GameObject("WaterBody");
				waterBody.transform.SetParent(root.transform, false);
				Transform[] levels = new Transform[4];
				for (int i = 0; i < levels.Length; i++)
				{
					levels[i] = new GameObject("Level" + i).transform;
					levels[i].position = new Vector3(0f, i, 0f);
				}
				// The water's body is kinematic, as the scene holds it: its tween moves it, gravity does not.
				Rigidbody2D waterRigidbody = waterBody.AddComponent<Rigidbody2D>();
				waterRigidbody.bodyType = RigidbodyType2D.Kinematic;
				RME_Water water = Part<RME_Water>(root, "Water", "_waterLevels", levels, "_water", waterBody.transform,
					"_rigidbody", waterRigidbody, "_craterCounter", crater, "_meteorite", meteorite);
				RME_YokesManager yokes = new GameObject("Yokes").AddComponent<RME_YokesManager>();
				yokes.transform.SetParent(root.transform, false);
				RME_Yoke red = Yoke(root, yokes, "_red"), green = Yoke(root, yokes, "_green"), yellow = Yoke(root, yokes, "_yellow");
				Fields.Set(yokes, "_water", water);
				RME_BucketCollisionsCounter counter = Part<RME_BucketCollisionsCounter>(root, "BucketCounter");
				RME_Bucket bucket = Part<RME_Bucket>(root, "Bucket", "_blockCollider", Collider(root, "BucketBlock"));
				root.SetActive(true);
				ParticleSystem.EmissionModule steam = ((ParticleSystem)Fields.Get(meteorite, "_steam")).emission;
				Rigidbody2D meteoriteRigidbody = (Rigidbody2D)Fields.Get(meteorite, "_rigidbody");

				red.RotateLeft();
				EventScenes.Frames(90);
				Assert.Equal(0f, waterBody.transform.position.y);
				for (int i = 0; i < 10; i++)
				{
					RaceStage.Send(crater, "OnParticleCollision", crater.gameObject);
				}
				EventScenes.Frames(90);
				Assert.Equal(1f, waterBody.transform.position.y);
				Assert.True(steam.enabled);

				green.RotateLeft();
				EventScenes.Frames(90);
				Assert.Equal(2f, waterBody.transform.position.y);
				Assert.False(steam.enabled);
				Assert.Equal(RigidbodyType2D.Static, meteoriteRigidbody.bodyType);
				yellow.RotateLeft();
				EventScenes.Frames(90);
				Assert.Equal(RigidbodyType2D.Dynamic, meteoriteRigidbody.bodyType);

				counter.ParticleTrigger(50);
				Assert.Equal(5f, ((Rigidbody2D)Fields.Get(bucket, "_rigidbody")).mass);
				Assert.True(((Collider2D)Fields.Get(bucket, "_blockCollider")).enabled);
				RaceStage.Send(Trigger(root, "Catch"), "OnTriggerEnter2D", meteoriteBody);
				red.RotateRight();
				EventScenes.Frames(240);
				Assert.Equal(0f, waterBody.transform.position.y);
				Assert.Equal(RigidbodyType2D.Dynamic, meteoriteRigidbody.bodyType);
				Assert.False(steam.enabled);

				Assert.False(manager.isChallengeWon);
				RaceStage.Send(Trigger(root, "TakeOut"), "OnTriggerEnter2D", meteoriteBody);
				Assert.True(manager.isChallengeWon);
				Assert.True(SaveManager.I.activeSlot.persistentBiomeData.rm.challenge.isComplete);
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}

		// The crane on its rail, its bucket on the rope: it moves along the rail and refuses a move within 0.01 of a
		// border; the bucket caught on its left side (its side sensor's contact) stops moves to the left and lifting the
		// rope, while lowering still turns the wheel; freed (the contact ends), it moves left again.
		[Fact]
		public void TheCraneKeepsToItsRailAndNeitherMovesNorLiftsABucketCaughtOnThatSide()
		{
			GameObject root = new GameObject("Construction");
			root.SetActive(false);
			RME_Bucket bucket = Part<RME_Bucket>(root, "Bucket");
			RME_Rope rope = Part<RME_Rope>(root, "Rope", "_bucket", bucket);
			Transform left = new GameObject("LeftBorder").transform, right = new GameObject("RightBorder").transform;
			left.localPosition = new Vector3(-1f, 0f, 0f);
			right.localPosition = new Vector3(0.005f, 0f, 0f);
			RME_PurpurYoke crane = Part<RME_PurpurYoke>(root, "Crane", "_bucket", bucket, "_rope", rope, "_leftBorder", left, "_rightBorder", right);
			RME_BucketStuckTrigger sensor = Part<RME_BucketStuckTrigger>(root, "LeftSensor", "_bucket", bucket);
			root.SetActive(true);
			EventScenes.Frames(1);
			Transform yoke = (Transform)Fields.Get(crane, "_yokeTransform");
			Transform wheel = (Transform)Fields.Get(crane, "_wheel");
			Rigidbody2D ropeTop = (Rigidbody2D)Fields.Get(rope, "_yokeRb");

			crane.MoveRight();
			Assert.Equal(0f, yoke.localPosition.x);
			crane.MoveLeft();
			float x = yoke.localPosition.x;
			Assert.True(x < 0f);
			Assert.Equal(x, ropeTop.position.x, 5);

			RaceStage.Send(sensor, "OnTriggerEnter2D", root.AddComponent<BoxCollider2D>());
			crane.MoveLeft();
			Assert.Equal(x, yoke.localPosition.x);
			Quaternion turn = wheel.localRotation;
			crane.RotateCounterClockwise();
			Assert.Equal(turn, wheel.localRotation);
			crane.RotateClockwise();
			Assert.NotEqual(turn, wheel.localRotation);

			RaceStage.Send(sensor, "OnTriggerExit2D", root.GetComponent<BoxCollider2D>());
			crane.MoveLeft();
			Assert.True(yoke.localPosition.x < x);
		}

		// The water the pipes pour into the bucket is counted in bursts: reports 0.1 s apart or closer add up to the 50
		// drops that fill it; a longer gap starts the count again.
		[Fact]
		public void TheBucketFillsOnlyFromAnUnbrokenFlow()
		{
			GameObject root = new GameObject("Crane");
			RME_BucketCollisionsCounter counter = Part<RME_BucketCollisionsCounter>(root, "BucketCounter");
			RME_Bucket bucket = Part<RME_Bucket>(root, "Bucket", "_blockCollider", Collider(root, "BucketBlock"));
			Rigidbody2D body = (Rigidbody2D)Fields.Get(bucket, "_rigidbody");
			counter.ParticleTrigger(30);
			EventScenes.Frames(12);
			counter.ParticleTrigger(30);
			Assert.Equal(1f, body.mass);
			counter.ParticleTrigger(5);
			EventScenes.Frames(3);
			counter.ParticleTrigger(15);
			Assert.Equal(5f, body.mass);
		}

		// A part of the scene under root: the given fields set as the scene file has them, the others plainest.
		private static T Part<T>(GameObject root, string name, params object[] fields) where T : Component
		{
			GameObject gameObject = new GameObject(name);
			gameObject.transform.SetParent(root.transform, false);
			T component = gameObject.AddComponent<T>();
			for (int i = 0; i < fields.Length; i += 2)
			{
				Fields.Set(component, (string)fields[i], fields[i + 1]);
			}
			RaceStage.Fill(component, gameObject.transform, 0);
			return component;
		}

		// One of the three pipe yokes (all of the yellow kind, which ask the yokes manager for the water level once
		// turned); its success angle a turn to the left (or its reverse, half a turn on).
		private static RME_Yoke Yoke(GameObject root, RME_YokesManager yokes, string slot)
		{
			RME_Yoke yoke = Part<RME_YellowYoke>(root, slot, "_manager", yokes, "_successAngle", 45f, "_reversedSuccessAngle", 225f, "_audioClips", new AudioClip[2]);
			Fields.Set(yoke, "_loop", null);
			Fields.Set(yokes, slot, yoke);
			return yoke;
		}

		private static BoxCollider2D Collider(GameObject root, string name)
		{
			GameObject gameObject = new GameObject(name);
			gameObject.transform.SetParent(root.transform, false);
			return gameObject.AddComponent<BoxCollider2D>();
		}

		private static RME_MeteoriteTrigger Trigger(GameObject root, string eventType)
		{
			RME_MeteoriteTrigger trigger = Part<RME_MeteoriteTrigger>(root, eventType);
			Fields.Set(trigger, "_eventType", Enum.Parse(Fields.Field(typeof(RME_MeteoriteTrigger), "_eventType").FieldType, eventType));
			return trigger;
		}
	}
}
