using System;
using System.Collections.Generic;
using System.Reflection;
using DALRITRO.Items;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;

	/// <summary>The power-up draw over a slot holding boosters and bats bought in the shop.</summary>
	[Collection("Engine")]
	public class PowerUpTests : SaveFolderTest
	{
		private readonly ConfigProfile profile;

		// The tools as the Resources folder holds them: the booster a million times likelier than the bat.
		public PowerUpTests()
		{
			ToolItemPreset booster = Tool(10, ModificatorName.Booster, 1f);
			ToolItemPreset bat = Tool(11, ModificatorName.Bat, 0.000001f);
			ToolItemPresetContainer tools = ScriptableObject.CreateInstance<ToolItemPresetContainer>();
			Set(Get(tools, "_items"), "_list", new[] { booster, bat });
			Resources.Register("ScriptableObjects/ToolItemPresetContainer", tools);
			this.profile = ScriptableObject.CreateInstance<ConfigProfile>();
			Resources.Register("Profiles/ConfigProfile", this.profile);
			Resources.Register("Prefabs/Managers/AssistanceManager", EngineLoop.CreatePrefab("AssistanceManager").AddComponent<AssistanceManager>().gameObject);
			// The draw reads the difficulty from OptionsManager, which listens to the InputManager prefab.
			Resources.Register("Prefabs/Managers/InputManager", EngineLoop.CreatePrefab("InputManager").AddComponent<InputManager>().gameObject);

			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
		}

		[Fact]
		public void TheUsualGeneratorDrawsByStashProbabilityUnderTheConfigsSimultaneousAndGuaranteedRules()
		{
			ConfigProfile.Gameplay.ModificatorRules rules = this.profile.gameplay.normalModificatorRules;

			// Two boosters held at once leave the draw to the bat until one is used; the stash then runs out.
			Set(rules, "_isSimultaneousRuleUsed", true);
			(UsualModificatorGenerator generator, AModificatorStash stash) = Generator(3, 3);
			Assert.Equal(new[] { ModificatorName.Booster, ModificatorName.Booster, ModificatorName.Bat, ModificatorName.Bat }, Draw(generator, 4));
			stash.UseModificator(ModificatorName.Booster);
			Assert.Equal(2, ItemManager.I.GetModItem(ModificatorName.Booster).amount);
			Assert.Equal(new[] { ModificatorName.Booster }, Draw(generator, 1));
			Assert.True(generator.canGenerate);
			Draw(generator, 1);
			Assert.False(generator.canGenerate);

			// A refused power-up goes back into the stash.
			generator.Refuse(ModificatorName.Bat);
			Assert.True(generator.canGenerate);

			// The bat, missing for the threshold of three draws, comes on the fourth; then the booster again.
			Set(rules, "_isSimultaneousRuleUsed", false);
			Set(rules, "_isGuaranteedRuleUsed", true);
			Set(rules, "_guaranteedThreshold", 3);
			(generator, _) = Generator(5, 2);
			Assert.Equal(new[] { ModificatorName.Booster, ModificatorName.Booster, ModificatorName.Booster, ModificatorName.Bat, ModificatorName.Booster }, Draw(generator, 5));

			// Without the rules the booster keeps coming.
			Set(rules, "_isGuaranteedRuleUsed", false);
			(generator, _) = Generator(5, 2);
			Assert.Equal(new[] { ModificatorName.Booster, ModificatorName.Booster, ModificatorName.Booster, ModificatorName.Booster }, Draw(generator, 4));
		}

		// The assisted rules take over once the same race was restarted three times; on Hard no rule applies.
		[Fact]
		public void RestartsBringTheAssistedRulesAndHardDifficultyDrawsWithoutRules()
		{
			Set(this.profile.gameplay.assistedModificatorRules, "_isSimultaneousRuleUsed", true);
			System.Collections.Generic.IList<string> buildScenes = EngineLoop.BuildSceneNames;
			EngineLoop.BuildSceneNames = new List<string> { "Master", "KCR" };
			try
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene("Master");
				EngineLoop.Step(1f / 60f);
				Assert.False(AssistanceManager.I.isAssistanceRequired);
				for (int i = 0; i < 4; i++)
				{
					SceneLoadManager.I.LoadScene(SceneName.KCR);
					EngineLoop.Step(1f / 60f);
				}
				Assert.True(AssistanceManager.I.isAssistanceRequired);
				(UsualModificatorGenerator generator, _) = Generator(3, 3);
				Assert.Equal(new[] { ModificatorName.Booster, ModificatorName.Booster, ModificatorName.Bat }, Draw(generator, 3));

				GameplayData gameplay = OptionsManager.I.gameplay;
				gameplay.slots[SaveManager.I.activeSlotID].difficulty = GameDifficulty.Hard;
				OptionsManager.I.Apply(gameplay);
				(generator, _) = Generator(3, 3);
				Assert.Equal(new[] { ModificatorName.Booster, ModificatorName.Booster, ModificatorName.Booster }, Draw(generator, 3));
			}
			finally
			{
				EngineLoop.BuildSceneNames = buildScenes;
			}
		}

		// A race's stash and generator as its scene holds them, over the slot's stock of boosters and bats.
		private static (UsualModificatorGenerator, AModificatorStash) Generator(int boosters, int bats)
		{
			ItemManager.I.SetModItemAmount(ModificatorName.Booster, boosters);
			ItemManager.I.SetModItemAmount(ModificatorName.Bat, bats);
			GameObject go = new GameObject("Modificators");
			UsualModificatorStash stash = go.AddComponent<UsualModificatorStash>();
			UsualModificatorGenerator generator = go.AddComponent<UsualModificatorGenerator>();
			Set(generator, "_stash", stash);
			generator.Init();
			return (generator, stash);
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

		private static ToolItemPreset Tool(int id, ModificatorName name, float probability)
		{
			ToolItemPreset preset = ScriptableObject.CreateInstance<ToolItemPreset>();
			Set(preset, "_id", id);
			Set(preset, "_cost", 10);
			Set(preset, "_access", ItemAccess.Open);
			Set(preset, "_state", ItemState.Buy);
			Set(preset, "_modName", (ModificatorNameStableEnum)name);
			Set(preset, "_probability", probability);
			Set(preset, "_isNormalizable", true);
			Set(preset, "_unlockInBiome", (BiomeNameStableEnum)BiomeName.NightForest);
			return preset;
		}

	}
}
