// Boss races: each boss scene as the start builds it, with the race's whole start: its intro once a session and the RMB
// intro's photo (their wins are in BossRaceTests, from the landings).
using System;
using System.Collections.Generic;
using Quests;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class BossSceneTests : SaveFolderTest
	{
		// Each boss scene, loaded with the whole race start, reads its biome's intro flag and clears it as the intro plays
		// (the intro shows once a session), and keeps the obstacles off and the race UI hidden while it does.
		[Theory]
		[InlineData(SceneName.NFB, "nf", "boss")]
		[InlineData(SceneName.GFB, "gf", "boss")]
		[InlineData(SceneName.KCB, "kc", "boss")]
		[InlineData(SceneName.RMB, "rm", "boss")]
		[InlineData(SceneName.STB, "st", "boss")]
		[InlineData(SceneName.WFB, "wf", "boss")]
		[InlineData(SceneName.DDB, "dd", "boss")]
		[InlineData(SceneName.ALDAREX, "fb", "fight")]
		public void ABossSceneClearsItsIntroFlagAndPlaysTheIntroWithGameplayOff(SceneName scene, string biome, string part)
		{
			BossScenes.BootIntoSlot();
			object flags = Fields.Get(Fields.Get(SaveManager.I.activeSlot.sessionBiomeData, biome), part);
			Assert.True((bool)Fields.Get(flags, "intro"));

			BaseRaceManager manager = BossScenes.Load<BaseRaceManager>(scene);

			Assert.False(manager.worldBuilder.obstacleGenerator.enabled);
			Assert.Equal(0f, ((CanvasGroup)Fields.Get(manager.raceCounters, "_canvasGroup")).alpha);
			// Most clear it as the intro starts; the crow's clears it once the boss has shown up.
			Assert.True(EngineLoop.RunUntil(() => !(bool)Fields.Get(flags, "intro"), 0.1f, 200));
			Assert.False(manager.worldBuilder.obstacleGenerator.enabled);
		}
	}
}
