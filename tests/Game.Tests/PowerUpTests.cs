using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using DALRITRO.Utilities;

	/// <summary>The power-up draw of a race loaded from the start over a slot holding boosters and bats (the start's tools,
	/// equally likely), under the rules of the start's config profile (set here as its asset would hold them).</summary>
	[Collection("Engine")]
	public class PowerUpTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		public PowerUpTests()
		{
			BossScenes.BootIntoSlot();
		}

		[Fact]
		public void TheUsualGeneratorDrawsByStashProbabilityUnderTheConfigsSimultaneousAndGuaranteedRules()
		{
			ConfigProfile.Gameplay.ModificatorRules rules = ConfigManager.I.profile.gameplay.normalModificatorRules;

			// Two of a kind held at once leave the draw to the other kind until one is used; the stash then runs out, and a
			// refused power-up goes back into it.
			Set(rules, "_isSimultaneousRuleUsed", true);
			AModificatorGenerator generator = Race(SceneName.NFR, 3, 3);
			Assert.Equal(new[] { ModificatorName.Bat, ModificatorName.Bat, ModificatorName.Booster, ModificatorName.Booster }, Draw(generator, 4).OrderBy(n => n));
			NFR_Manager.I.modificatorStash.UseModificator(ModificatorName.Booster);
			Assert.Equal(2, ItemManager.I.GetModItem(ModificatorName.Booster).amount);
			Assert.Equal(new[] { ModificatorName.Booster }, Draw(generator, 1));
			Draw(generator, 1);
			Assert.False(generator.canGenerate);
			generator.Refuse(ModificatorName.Bat);
			Assert.True(generator.canGenerate);

			// A kind missing for the threshold of one draw comes next: the kinds take turns.
			Set(rules, "_isSimultaneousRuleUsed", false);
			Set(rules, "_isGuaranteedRuleUsed", true);
			Set(rules, "_guaranteedThreshold", 1);
			ModificatorName[] turns = Draw(Race(SceneName.GFR, 3, 3), 6);
			Assert.All(Enumerable.Range(1, 5), i => Assert.NotEqual(turns[i - 1], turns[i]));
		}

		// The assisted rules take over once the same race was restarted three times.
		[Fact]
		public void RestartsBringTheAssistedRules()
		{
			Set(ConfigManager.I.profile.gameplay.assistedModificatorRules, "_isSimultaneousRuleUsed", true);
			for (int i = 0; i < 3; i++)
			{
				Assert.False(AssistanceManager.I.isAssistanceRequired);
				Race(SceneName.KCR, 0, 0);
			}
			AModificatorGenerator generator = Race(SceneName.KCR, 3, 3);
			Assert.True(AssistanceManager.I.isAssistanceRequired);
			Assert.Equal(new[] { ModificatorName.Bat, ModificatorName.Bat, ModificatorName.Booster, ModificatorName.Booster }, Draw(generator, 4).OrderBy(n => n));
		}

		// The race loaded over the slot's stock of boosters and bats, its first frames run (the bag draws only after a
		// second); its generator.
		private static AModificatorGenerator Race(SceneName scene, int boosters, int bats)
		{
			ItemManager.I.SetModItemAmount(ModificatorName.Booster, boosters);
			ItemManager.I.SetModItemAmount(ModificatorName.Bat, bats);
			BaseRaceManager previous = BaseRaceManager.I;
			SceneLoadManager.I.LoadScene(scene);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == scene.ToString() && BaseRaceManager.I != previous, kDeltaTime, 600));
			EngineLoop.RunUntil(() => false, kDeltaTime, 3);
			return BaseRaceManager.I.modificatorGenerator;
		}

		private static ModificatorName[] Draw(AModificatorGenerator generator, int count)
		{
			List<ModificatorName> names = new List<ModificatorName>();
			for (int i = 0; i < count; i++)
			{
				names.Add(generator.Generate());
			}
			return names.ToArray();
		}
	}
}
