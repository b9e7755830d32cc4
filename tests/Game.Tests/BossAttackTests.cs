// Boss races: the attack rules the bosses rest on, on the boss objects as a scene file holds them.
using System;
using System.Collections.Generic;
using System.Reflection;
using ALDAREX;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class BossAttackTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The final crow picks its next attack by weight; each run halves the attack's weight. Its yellow attack (the
		// landslide) ends when the rider passes the final landslide, which the crow reports as a miss with that eye
		// crying; after its pause the crow attacks again, until it is stopped.
		[Fact]
		public void TheFinalCrowRepeatsItsLandslideAtADecayingWeightAndReportsAPassedLandslideAsAMiss()
		{
			GameObject crowObject = new GameObject("Crow");
			Animator animator = crowObject.AddComponent<Animator>();
			ALDAREX_Crow crow = crowObject.AddComponent<ALDAREX_Crow>();
			GameObject root = Child(crowObject, "Root");
			ALDAREX_ObstacleGenerator generator = Child(crowObject, "Obstacles").AddComponent<ALDAREX_ObstacleGenerator>();
			generator.enabled = false;
			Set(generator, "_configsList", new ObstacleConfigList());
			ALDAREX_CrowEye eye = Child(crowObject, "YellowEye").AddComponent<ALDAREX_CrowEye>();
			Set(eye, "_type", new CrowAttackTypeStableEnum { value = CrowAttackType.Yellow });
			CrowLandslideAttack landslide = Child(crowObject, "Landslide").AddComponent<CrowLandslideAttack>();
			Set(crow, "_animator", animator);
			Set(crow, "_root", root.transform);
			Set(crow, "_obstacleGenerator", generator);
			Set(crow, "_eyes", new[] { eye });
			Set(crow, "_attacks", new BaseCrowAttack[] { landslide });
			Set(crow, "_defaultCameraPreset", ScriptableObject.CreateInstance<ALDAREX_CrowCameraPreset>());
			Set(crow, "_defaultMovementPreset", ScriptableObject.CreateInstance<ALDAREX_CrowMovementPreset>());
			Set(crow, "_attackPause", new FloatRange(1f, 1f));

			int preAttacks = 0;
			List<CrowAttackType> misses = new List<CrowAttackType>();
			crow.onPreAttack += () => preAttacks++;
			crow.onMiss += misses.Add;

			// Shown and attacking at once outside the intro: the warning comes first, the attack after the delay.
			root.SetActive(false);
			crow.Init(false);
			Assert.True(root.activeSelf);
			EngineLoop.Step(kDeltaTime);
			Assert.Equal(1, preAttacks);
			Assert.False(landslide.isRunning);
			Assert.True(EngineLoop.RunUntil(() => landslide.isRunning, kDeltaTime, 120));
			Assert.Equal(0.5f, landslide.probability);
			Assert.Empty(misses);

			// The rider passes the final landslide: a miss of the yellow attack; the next attack comes after the pause.
			PassFinalLandslide();
			Assert.False(landslide.isRunning);
			Assert.Equal(new[] { CrowAttackType.Yellow }, misses);
			Assert.True(EngineLoop.RunUntil(() => landslide.isRunning, kDeltaTime, 240));
			Assert.Equal(2, preAttacks);
			Assert.Equal(0.25f, landslide.probability);

			// Stopped (the win): the running attack plays out, no other starts.
			crow.Stop();
			PassFinalLandslide();
			Assert.Equal(2, misses.Count);
			EngineLoop.Run(300, kDeltaTime);
			Assert.Equal(2, preAttacks);
			Assert.False(landslide.isRunning);
		}

		// The final landslide's pass trigger reports the exit, as the engine's contact ends it.
		private static void PassFinalLandslide()
		{
			GameObject gameObject = new GameObject("FinalLandslide");
			gameObject.SetActive(false);
			gameObject.AddComponent<ALDAREX_LandslideObstacle>().OnPassTrigger(ObstaclePassTriggerState.Exit);
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		private static FieldInfo Field(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return field;
				}
			}
			throw new MissingFieldException(name);
		}

		private static void Set(object owner, string name, object value) => Field(owner.GetType(), name).SetValue(owner, value);
	}
}
