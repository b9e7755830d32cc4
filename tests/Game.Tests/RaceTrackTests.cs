using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceTrackTests : SaveFolderTest, IDisposable
	{
		public RaceTrackTests()
		{
			RaceStage.Open();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		// The world builder inits its generators (the ground prebuilds ahead of the start) and, each frame, ticks them to
		// the moment the camera has reached: the path grows its slopes and the ground lays its planks end to end over it.
		[Fact]
		public void TheWorldBuilderLaysTheGroundAlongThePathAsTheCameraMovesOn()
		{
			KCR_Manager manager = RaceStage.Scene();
			WorldBuilder builder = manager.worldBuilder;
			builder.Init();
			Transform ground = ((Component)builder.surfaceGenerator).transform;
			Assert.True(Reach(ground) >= 4f);
			Assert.True(Reach(ground) < 10f);

			manager.camera.transform.position = new Vector3(30f, 0f, 0f);
			EngineLoop.Run(2, RaceStage.kDeltaTime);
			Assert.Equal(32f, builder.moment);
			Assert.True(Reach(ground) >= 31f);

			// The planks laid last join end to end, each on the path.
			SWR_SurfacePlank[] planks = ground.GetComponentsInChildren<SWR_SurfacePlank>().OrderBy(p => p.start.x).ToArray();
			for (int i = planks.Length - 10; i < planks.Length; i++)
			{
				Assert.Equal(planks[i - 1].end, planks[i].start);
				Vector2 point = new Vector2(planks[i].end.x, 0f);
				Assert.True(builder.surfacePathGenerator.SampleDeep(ref point, true));
				Assert.Equal(planks[i].end.y, point.y, 3);
			}

			// The moment never goes back.
			manager.camera.transform.position = Vector3.zero;
			EngineLoop.Step(RaceStage.kDeltaTime);
			Assert.Equal(32f, builder.moment);
		}

		private static float Reach(Transform ground)
		{
			return ground.GetComponentsInChildren<SWR_SurfacePlank>().Max(p => p.end.x);
		}
	}
}
