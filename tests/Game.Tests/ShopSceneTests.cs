// The first biome's shop (NFS) from the start, driven by typed lines.
using System;
using System.Collections.Generic;
using System.IO;
using DALRITRO.Items;
using DALRITRO.Shops;
using DALRITRO.Utilities;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;

	[Collection("Engine")]
	public class ShopSceneTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		private const int kBrake = 101, kAxe = 103;
		private TypedLines typed;

		// A new game (100 mushrooms) in the first shop: the tools' first shelf (the axe, on sale) is bought from, the
		// brake's shelf below is pulled open and bought from, the axe refunded (three quarters of 10); in the gear tab
		// the ghost car is bought and driven (the landing's car is the ghost), in the look tab Chu's other skin bought and
		// worn (its atlas recoloured); back in the tools the axe
		// is refused for want of money. The arrow code, once the tools are pulled past their bottom shelf, pays its prize
		// when typed (not when mistyped) and is gone on the next visit; the exit button leaves for the landing.
		[Fact]
		public void ToolsAreBoughtAndRefundedACarAndASkinEquippedADearToolRefusedAndTheArrowCodePaysOnce()
		{
			// The code's arrows are drawn at random: one seed, so that no run's earlier presses happen to type it.
			Random.InitState(1);
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			TextReader stdin = Console.In;
			this.typed = new TypedLines();
			Console.SetIn(this.typed);
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				ShopManager shop = EnterShop();
				ItemStorage storage = SaveManager.I.activeSlot.itemStorage;

				this.Press("Use");
				this.Press("Down", "Use", "Use");
				this.Press("Up", "Right", "Use");
				Assert.Equal(100 - 10 - 10 + 7, ItemManager.I.money);
				Assert.Equal(new[] { 0, 1 }, new[] { storage.tools[kAxe].amount, storage.tools[kBrake].amount });

				this.Press("NextItem", "Down", "Use");
				Assert.Equal(CarName.Ghost, SaveManager.I.activeSlot.carName.value);
				Assert.Equal(ItemState.Using, storage.gears[CarName.Ghost].state);
				this.Press("NextItem", "Down", "Use");
				Assert.Equal(ChuSkinName.chu123, SaveManager.I.activeSlot.chuSkinName.value);
				Assert.Equal(7, ItemManager.I.money);
				// The atlas Chu is drawn from takes the skin's colours (recoloured on a worker thread, then applied).
				Texture2D atlas = ((ChuSkinContainer)Fields.Get(ReskinManager.I.GetReskinner<ChuReskinner>(), "_container")).target;
				Assert.True(EngineLoop.RunUntil(() => atlas.GetPixels()[0] == new Color(1f, 0.5f, 0f, 1f), kDeltaTime, 600));

				this.Press("NextItem", "Use");
				Assert.Equal(7, ItemManager.I.money);
				Assert.Equal(0, storage.tools[kAxe].amount);

				// The code as its arrows show it (each arrow's sprite is its direction: down, left, right, up); the tools'
				// bottom shelf (the nineteenth) pulled down first.
				ShopKonamiCode konami = shop.GetComponentInChildren<ShopKonamiCode>();
				string[] kDirections = { "Down", "Left", "Right", "Up" };
				Sprite[] sprites = (Sprite[])Fields.Get(konami, "_arrowSprites");
				Transform arrows = (Transform)Fields.Get(konami, "_arrowParent");
				string[] code = new string[arrows.childCount];
				string[] wrong = new string[code.Length];
				for (int i = 0; i < code.Length; i++)
				{
					int direction = Array.IndexOf(sprites, arrows.GetChild(i).GetComponent<Image>().sprite);
					code[i] = kDirections[direction];
					wrong[i] = kDirections[(direction + 1) % 4];
				}
				Assert.False((bool)Fields.Get(konami, "_hasBottomShelfBeenPulled"));
				for (int i = 0; i < 19; i++)
				{
					this.Press("Down");
				}
				Frames(30);
				this.Press(wrong);
				Assert.Equal(7, ItemManager.I.money);
				this.Press(code);
				Frames(60);
				Assert.Equal(107, ItemManager.I.money);
				Assert.True(SaveManager.I.activeSlot.konamiStorage.konami[BiomeName.NightForest]);
				Assert.Contains("NF_Konami", SaveManager.I.achievements.simpleAchievements.keys);

				// The code's arrows leave the cursor on the bottom shelf's buy or refund half: left twice reaches the tab buttons.
				this.Press("Left", "Left", "Up", "Up", "Up", "Use");
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFL.ToString(), kDeltaTime, 600));
				// The landing's car is the one driven now.
				Assert.IsType<DALRITRO.Landings.LND_GhostCarController>(Fields.Get(Fields.Get(DALRITRO.Landings.NFL_Manager.I, "_car"), "_car"));
				konami = EnterShop().GetComponentInChildren<ShopKonamiCode>(true);
				Assert.False(((GameObject)Fields.Get(konami, "_root")).activeSelf);
			}
			finally
			{
				this.typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		// Each line pressed for a frame and released, then a frame more.
		private void Press(params string[] lines)
		{
			foreach (string line in lines)
			{
				this.typed.Type(line);
				Frames(3);
			}
		}

		private static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Step(kDeltaTime);
			}
		}

		private static ShopManager EnterShop()
		{
			SceneLoadManager.I.LoadScene(SceneName.NFS);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFS.ToString(), kDeltaTime, 600));
			Frames(2);
			return UnitySemiSingleton<ShopManager>.I;
		}
	}
}
