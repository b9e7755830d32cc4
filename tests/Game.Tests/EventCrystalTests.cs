using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using Elements = KCE_Pattern.Elements;
using Constellation = KCE_Constellations.Constellation;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The crystal cave challenge (KCE): crystals locked by the lasers form the snake, the whale, then the crow.</summary>
	[Collection("Engine")]
	public class EventCrystalTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// KCE loaded from the booted start. The manager's pattern takes the locked crystals in order: a wrong order of the
		// right length matches nothing and stays until the power wheel turns off; then each constellation is matched in
		// its turn (snake, whale, crow), the last one completing the pattern. Leaving stores the challenge complete and
		// goes to the landing KCL.
		[Fact]
		public void CrystalsLockedInTheConstellationsOrderCompleteThePatternOneConstellationAtATime()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			List<Constellation> matched = new List<Constellation>();
			Action<Constellation> onComplete = matched.Add;
			KCE_Pattern.onComplete += onComplete;
			try
			{
				MasterMenuInternal.LeaveButtonExposed leave = EventScenes.Boot();
				SceneLoadManager.I.LoadScene(SceneName.KCE);
				Assert.True(EngineLoop.RunUntil(() => KCE_Manager.I != null, kDeltaTime, 10));
				EventScenes.Frames(5);
				KCE_Manager manager = KCE_Manager.I;
				Assert.Equal(REV_ChallengeState.Play, manager.challengeState);
				Assert.True(leave.state);

				// The start's presets: the snake pink, yellow, green; the whale pink, blue, yellow mini, green; the crow pink,
				// green mini, blue.
				KCE_Pattern pattern = manager.pattern;
				Lock(pattern, Elements.Pink, Elements.Green, Elements.Yellow);
				Assert.Empty(matched);
				// The wheel turning off clears the sequence.
				TurnWheelOff();
				Assert.Equal(0, pattern.elementCount);

				Lock(pattern, Elements.Pink, Elements.Yellow, Elements.Green);
				Assert.Equal(new[] { Constellation.Snake }, matched);
				TurnWheelOff();
				// The snake again is not the whale.
				Lock(pattern, Elements.Pink, Elements.Yellow, Elements.Green);
				Assert.Single(matched);
				TurnWheelOff();
				Lock(pattern, Elements.Pink, Elements.Blue, Elements.YellowMini, Elements.Green);
				TurnWheelOff();
				Assert.False(pattern.isCompleted);
				Lock(pattern, Elements.Pink, Elements.GreenMini, Elements.Blue);
				Assert.Equal(new[] { Constellation.Snake, Constellation.Whale, Constellation.Crow }, matched);
				Assert.True(pattern.isCompleted);

				leave.RaiseOnLeave();
				Assert.True(SaveManager.I.activeSlot.persistentBiomeData.kc.challenge.isComplete);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "KCL", kDeltaTime, 10));
			}
			finally
			{
				KCE_Pattern.onComplete -= onComplete;
				Console.SetIn(stdin);
			}
		}

		// The wheel's animator entering its turn-off state.
		private static void TurnWheelOff()
		{
			Animator animator = new GameObject("Wheel").AddComponent<Animator>();
			ScriptableObject.CreateInstance<KCE_WheelTurnOff>().OnStateEnter(animator, default(AnimatorStateInfo), 0);
		}

		// Each crystal, locked by a laser of its colour, adds itself to the manager's pattern (KCE_Crystal.Stuck).
		private static void Lock(KCE_Pattern pattern, params Elements[] elements)
		{
			foreach (Elements element in elements)
			{
				KCE_Crystal crystal = new GameObject("Crystal " + element).AddComponent<KCE_Crystal>();
				EventScenes.Set(crystal, "_patternElement", element);
				pattern.Add(crystal);
			}
		}
	}
}
