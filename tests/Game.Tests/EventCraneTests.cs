// The meteorite challenge (RME): three yokes turn the water into the crater, the water cools the meteorite, the crane's
// bucket catches it and takes it out.
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class EventCraneTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// From RMR, its three main quests done (the slot's story point): the car crashes and the race's RME gate leads on to
		// RME (RMR's switcher, Destination.Next). Chu arrives and notices the meteorite; the camera settling starts the
		// challenge on the red yoke. Turned the wrong way (Down), the red yoke lets no water; turned to its success (Up, Up),
		// it asks for low water, which waits for its flow's drops to hit the crater, then rises. Key_Tab and Up on the green
		// yoke raise it to medium (the meteorite cooled), on the yellow to high (the meteorite afloat, dynamic), and the
		// yellow pipe's flow fills the bucket. The crane (Key_Tab, Left×10, a moment after each as the bucket swings after it
		// on its rope) brings the bucket over the meteorite, which it catches; the red yoke turned back drains the crater
		// while the caught meteorite stays afloat. The rope wound up (Key_ShiftTab, Up…: a segment less per quarter second
		// held) lifts the bucket, whose bottom lifts the meteorite into the take-out zone: the challenge is won and stored,
		// the meteorite art presented and unlocked, the photo unlocked, and RML loads, the slot saved.
		[Fact]
		public void TheMeteoriteIsCooledCaughtAndTakenOutWithTypedKeysFromTheRace()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot => slot.biomeName = BiomeName.RockyMountains, typed);
				foreach (QuestName quest in new[] { QuestName.RM_Sticks, QuestName.RM_BlackSlime, QuestName.RM_Salt })
				{
					QuestManager.I.CompleteQuest(quest);
				}
				typed.Type("");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
				MasterMenu.I.SlideDownAndHide();
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 300));
				BossScenes.Load<RMR_Manager>(SceneName.RMR);
				string faults = RaceDriveTests.Drive(0f, null, () => Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.RME, kDeltaTime, 60 * 120)));
				Assert.True(faults.Length == 0, faults);
				RME_Manager manager = RME_Manager.I;
				Assert.False(ItemManager.I.IsArtUnlocked(ArtName.Meteorite));
				Assert.True(EngineLoop.RunUntil(() => manager.challengeState == REV_ChallengeState.Play, kDeltaTime, 60 * 30));
				RME_Water water = Object.FindObjectOfType<RME_Water>();
				Transform level = (Transform)Fields.Get(water, "_water");
				RME_Meteorite meteorite = (RME_Meteorite)Fields.Get(water, "_meteorite");
				Rigidbody2D meteoriteBody = (Rigidbody2D)Fields.Get(meteorite, "_rigidbody");
				ParticleSystem.EmissionModule steam = ((ParticleSystem)Fields.Get(meteorite, "_steam")).emission;

				EventScenes.Press(typed, "Down");
				EventScenes.Frames(150);
				Assert.Equal(-2f, level.position.y, 3);
				EventScenes.Press(typed, "Up", "Up");
				EventScenes.Frames(30);
				Assert.Equal(-2f, level.position.y, 3);
				EventScenes.Frames(150);
				Assert.Equal(-1.5f, level.position.y, 3);
				Assert.True(steam.enabled);
				EventScenes.Press(typed, "Key_Tab", "Up");
				EventScenes.Frames(90);
				Assert.Equal(-1f, level.position.y, 3);
				Assert.False(steam.enabled);
				EventScenes.Press(typed, "Key_Tab", "Up");
				EventScenes.Frames(120);
				Assert.Equal(-0.5f, level.position.y, 3);
				Assert.Equal(RigidbodyType2D.Dynamic, meteoriteBody.bodyType);

				EventScenes.Press(typed, "Key_Tab");
				for (int i = 0; i < 10; i++)
				{
					EventScenes.Press(typed, "Left");
					EventScenes.Frames(16);
				}
				Assert.True((bool)Fields.Get(meteorite, "_isCatched"));
				EventScenes.Press(typed, "Key_Tab", "Down");
				EventScenes.Frames(240);
				Assert.Equal(-2f, level.position.y, 3);
				Assert.Equal(RigidbodyType2D.Dynamic, meteoriteBody.bodyType);

				Assert.False(manager.isChallengeWon);
				EventScenes.Press(typed, "Key_ShiftTab");
				for (int i = 0; i < 48 && !manager.isChallengeWon; i++)
				{
					EventScenes.Press(typed, "Up");
				}
				Assert.True(manager.isChallengeWon);
				Assert.True(SaveManager.I.activeSlot.persistentBiomeData.rm.challenge.isComplete);
				Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "RML", kDeltaTime, 60 * 60));
				EventScenes.AssertEnded(ArtName.Meteorite, TravelBook.ContentName.RM_Photo_Event);
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// The crane on its rail in the start's RME (its borders at -1 and 1), its bucket on the rope: it moves along the rail
		// and refuses a move within 0.01 of a border; the bucket caught on its left side (its side sensor's contact) stops
		// moves to the left and lifting the rope, while lowering still turns the wheel; freed (the contact ends), it moves
		// left again. (The start's RME lays no side sensors: the test adds the left one to the bucket and sends its contacts.)
		[Fact]
		public void TheCraneKeepsToItsRailAndNeitherMovesNorLiftsABucketCaughtOnThatSide()
		{
			Load();
			RME_PurpurYoke crane = Object.FindObjectOfType<RME_PurpurYoke>();
			RME_Bucket bucket = (RME_Bucket)Fields.Get(crane, "_bucket");
			Transform yoke = (Transform)Fields.Get(crane, "_yokeTransform");
			Transform wheel = (Transform)Fields.Get(crane, "_wheel");
			Rigidbody2D ropeTop = (Rigidbody2D)Fields.Get(Fields.Get(crane, "_rope"), "_yokeRb");
			GameObject side = new GameObject("LeftSensor");
			side.SetActive(false);
			side.transform.SetParent(bucket.transform, false);
			RME_BucketStuckTrigger sensor = side.AddComponent<RME_BucketStuckTrigger>();
			Fields.Set(sensor, "_bucket", bucket);
			side.SetActive(true);

			// Driven right to its border: the move within 0.01 of it is refused.
			for (int i = 0; i < 60; i++)
			{
				crane.MoveRight();
			}
			float x = yoke.localPosition.x;
			Assert.InRange(x, 0.99f, 1.01f);
			crane.MoveLeft();
			x = yoke.localPosition.x;
			Assert.True(x < 0.99f);
			Assert.Equal(yoke.position.x, ropeTop.position.x, 5);

			BossScenes.Send(sensor, "OnTriggerEnter2D", side.AddComponent<BoxCollider2D>());
			crane.MoveLeft();
			Assert.Equal(x, yoke.localPosition.x);
			Quaternion turn = wheel.localRotation;
			crane.RotateCounterClockwise();
			Assert.Equal(turn, wheel.localRotation);
			crane.RotateClockwise();
			Assert.NotEqual(turn, wheel.localRotation);

			BossScenes.Send(sensor, "OnTriggerExit2D", side.GetComponent<BoxCollider2D>());
			crane.MoveLeft();
			Assert.True(yoke.localPosition.x < x);
		}

		// The water the pipes pour into the start's RME bucket is counted in bursts: reports 0.1 s apart or closer add up to
		// the 50 drops that fill it; a longer gap starts the count again. (The stand-in has no particles: the counter's
		// reports are the test's.)
		[Fact]
		public void TheBucketFillsOnlyFromAnUnbrokenFlow()
		{
			Load();
			RME_BucketCollisionsCounter counter = Object.FindObjectOfType<RME_BucketCollisionsCounter>();
			Rigidbody2D body = (Rigidbody2D)Fields.Get(Object.FindObjectOfType<RME_Bucket>(), "_rigidbody");
			float empty = body.mass;
			counter.ParticleTrigger(30);
			EventScenes.Frames(12);
			counter.ParticleTrigger(30);
			Assert.Equal(empty, body.mass);
			counter.ParticleTrigger(5);
			EventScenes.Frames(3);
			counter.ParticleTrigger(15);
			Assert.Equal(5f, body.mass);
		}

		// A game booted from the start and RME loaded (as EventFlowTests loads it); its manager.
		private static RME_Manager Load()
		{
			EventScenes.Boot();
			SceneLoadManager.I.LoadScene(SceneName.RME);
			Assert.True(EngineLoop.RunUntil(() => RME_Manager.I != null, kDeltaTime, 10));
			EventScenes.Frames(5);
			return RME_Manager.I;
		}
	}
}
