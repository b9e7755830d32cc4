// Boss races: the Steppe tornado's rubbish attack, on the boss as the STB scene holds it, landing on the ground a ray meets.
using DALRITRO.Utilities;
using TornadoBossInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class BossRubbishTests : SaveFolderTest
	{
		// The tornado whirls one piece of rubbish up, throws it and lets it fall three units ahead of itself; while an
		// obstacle zone lies there the piece waits in the air (the attack goes on); once the zone is gone it lands on the
		// ground below, and the attack ends.
		[Fact]
		public void TheTornadosRubbishLandsOnTheGroundAheadAndEndsTheAttack()
		{
			BossScenes.BootIntoSlot();
			STB_Manager manager = BossScenes.Load<STB_Manager>(SceneName.STB);
			RubbishController rubbish = (RubbishController)Fields.Get(Fields.Get(Fields.Get(manager, "_boss"), "_attackController"), "_rubbish");
			// The attack's points, roots, audio, prefabs and timings as the scene sets them.
			RaceStage.Fill(rubbish, rubbish.transform, 2);
			RubbishGroup prefabs = (RubbishGroup)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(RubbishGroup));
			prefabs.silhouette = RaceStage.Prefab<RubbishSilhouette>("Silhouette");
			prefabs.obstacle = RaceStage.Prefab<RubbishObstacle>("Rubbish");
			Fields.Set(prefabs, "_probability", 1f);
			Fields.Set(rubbish, "_rubbishPrefabs", new[] { prefabs });
			Fields.Set(rubbish, "_swirlDurationRange", new FloatRange(1f, 1f));
			Fields.Set(rubbish, "_fallDelayRange", new FloatRange(0.5f, 0.5f));
			Fields.Set(rubbish, "_fallOffsetNormalRange", new FloatRange(3f, 3f));
			Fields.Set(rubbish, "_launchCountRange", new IntRange(1, 1));
			RacePickupPlacementTests.Surface<EdgeCollider2D>(SurfaceType.Ground, new Vector3(0f, -2f, 0f), 0f).points = new[] { new Vector2(-50f, 0f), new Vector2(50f, 0f) };
			BoxCollider2D zone = RacePickupPlacementTests.Surface<BoxCollider2D>(SurfaceType.ObstacleZone, new Vector3(rubbish.transform.position.x + 3f, 0f, 0f), 0f);
			zone.size = new Vector2(4f, 1f);
			rubbish.Init();
			RubbishObstacle obstacle = ((RubbishGroup[])Fields.Get(rubbish, "_rubbish"))[0].obstacle;

			rubbish.Run();
			Assert.False(EngineLoop.RunUntil(() => obstacle.gameObject.activeSelf, BossScenes.kDeltaTime, 300));
			Assert.True(rubbish.wait.keepWaiting);
			zone.enabled = false;
			Assert.True(EngineLoop.RunUntil(() => !rubbish.wait.keepWaiting, BossScenes.kDeltaTime, 30));
			Assert.True(obstacle.gameObject.activeSelf);
			Assert.Equal(new Vector3(rubbish.transform.position.x + 3f, -2f, 0f), obstacle.transform.position);
		}
	}
}
