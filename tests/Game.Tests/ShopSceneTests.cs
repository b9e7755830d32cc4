using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using DALRITRO.Items;
using DALRITRO.Shops;
using DALRITRO.Utilities;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;

	/// <summary>
	/// The first biome's shop (NFS) entered from the booted game through SceneLoadManager, as the start builds it:
	/// ShopManager with its zones, shelves, tabs and routes, and the hidden arrow code.
	/// </summary>
	[Collection("Engine")]
	public class ShopSceneTests : SaveFolderTest, IDisposable
	{
		private const float kDeltaTime = 1f / 60f;
		private const int kFirstTool = 10, kSecondTool = 11, kPrize = 250;

		public ShopSceneTests()
		{
			// A game started in slot 1 (first biome, 100 mushrooms), then the boot to the master menu.
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			Boot();

			// Two tools on the shop's shelves, in the Resources folder.
			ToolItemPresetContainer tools = ScriptableObject.CreateInstance<ToolItemPresetContainer>();
			Set(Get(tools, "_items"), "_list", new[] { Tool(kFirstTool, ModificatorName.Booster, ItemAccess.Open), Tool(kSecondTool, ModificatorName.Bat, ItemAccess.Unlocked) });
			Resources.Register("ScriptableObjects/ToolItemPresetContainer", tools);
		}

		// The input library outlives the engine's reset: no button is left held for the next test.
		public new void Dispose()
		{
			Rewired.Player player = Rewired.ReInput.players.GetPlayer(InputInternal.ConstsInternal.kPlayerId[0]);
			foreach (int action in new[] { InputAction.Back, InputAction.Down, InputAction.Left, InputAction.Right, InputAction.Up })
			{
				player.SetButton(action, false);
			}
			base.Dispose();
		}

		[Fact]
		public void EnteringTheShopSetsUpItsShelvesTabsAndRoutesAndBackLeavesForTheLanding()
		{
			ShopManager shop = EnterShop();

			// One tool shelf per tool, under the tools tab, the one bought from on top; the tools tab alone is open.
			ShopShelfGenerator generator = (ShopShelfGenerator)Get(shop, "_shelfGen");
			Transform[] parents = (Transform[])Get(generator, "_parents");
			Assert.Equal(2, parents[(int)ItemType.Tool].childCount);
			Assert.Equal(0, parents[(int)ItemType.Gear].childCount);
			ShopShelfTool first = parents[(int)ItemType.Tool].GetChild(0).GetComponent<ShopShelfTool>();
			ShopShelfTool second = parents[(int)ItemType.Tool].GetChild(1).GetComponent<ShopShelfTool>();
			Assert.Equal(new[] { kSecondTool, kFirstTool }, new[] { first.id, second.id });
			Assert.Equal("30", first.shelfData.costText.text);
			Array tabs = (Array)Get(Get(shop, "_tabSwitcher"), "_tabs");
			Assert.True(((GameObject)Get(tabs.GetValue(0), "root")).activeSelf);
			Assert.False(((GameObject)Get(tabs.GetValue(1), "root")).activeSelf);

			// Routes: the shelf still to be opened under the buy and refund pair of the first, both halves down onto
			// it and it up to buy, both shelves left to the tools tab button, the exit down to buy, which is shown.
			ShopInputHelper routes = (ShopInputHelper)Get(shop, "_routeHelper");
			BaseBacklight firstBuy = first.shelfData.buySplitBacklight, secondOpen = second.shelfData.openBacklight;
			Assert.Same(firstBuy, secondOpen.route.up);
			Assert.Same(secondOpen, firstBuy.route.down);
			Assert.Same(secondOpen, first.shelfData.refundSplitBacklight.route.down);
			BaseBacklight toolTab = ((BaseBacklight[])Get(routes, "_tabBacklights"))[0];
			Assert.Same(toolTab, firstBuy.route.left);
			Assert.Same(toolTab, secondOpen.route.left);
			Assert.Same(firstBuy, ((BaseBacklight)Get(routes, "_exitBacklight")).route.down);
			Assert.Same(firstBuy, Get(shop.zoneManager[ZoneName.ShopMain], "_currentBacklight"));

			// Back leaves: the landing is loaded through SceneLoadManager, the start building its manager.
			Press(InputAction.Back);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFL.ToString(), kDeltaTime, 60));
			Assert.Equal(SceneName.NFL, SceneLoadManager.I.currentSceneName);
			Assert.Contains(SceneManager.GetActiveScene().GetRootGameObjects(), root => root.GetComponent<DALRITRO.Landings.NFL_Manager>() != null);
		}

		[Fact]
		public void AShelfsBuyAndRefundButtonsTradeThroughItemManagerAndTheShelfShowsTheAmountHeld()
		{
			ShopManager shop = EnterShop();
			Transform[] parents = (Transform[])Get(Get(shop, "_shelfGen"), "_parents");
			ShopShelfData shelf = parents[(int)ItemType.Tool].GetChild(0).GetComponent<ShopShelfTool>().shelfData;
			Assert.False(shelf.amountObject.activeSelf);

			// The engine's click on the buy half: paid from the slot, the shelf shows one held.
			shelf.buySplitBacklight.button.onClick.Invoke();
			Assert.Equal(70, (int)SaveManager.I.activeSlot.itemStorage.money);
			Assert.True(shelf.amountObject.activeSelf);
			Assert.Equal("1", shelf.amountText.text);

			// The refund half gives back three quarters, once; the corner goes when none is held.
			shelf.refundSplitBacklight.button.onClick.Invoke();
			Assert.Equal(92, (int)SaveManager.I.activeSlot.itemStorage.money);
			Assert.False(shelf.amountObject.activeSelf);
			shelf.refundSplitBacklight.button.onClick.Invoke();
			Assert.Equal(92, ItemManager.I.money);
		}

		[Fact]
		public void TheArrowCodeAfterScrollingToTheBottomShelfPaysOnceAndIsRememberedInTheSlot()
		{
			ShopManager shop = EnterShop();
			ShopKonamiCode konami = shop.GetComponentInChildren<ShopKonamiCode>();
			ScrollRect tools = (ScrollRect)Get(((Array)Get(Get(shop, "_tabSwitcher"), "_tabs")).GetValue(0), "scrollRect");

			// What the test chooses for the scene's assets: the achievement's key, the prize, the scroll threshold, the count's duration.
			Set(Get(konami, "_achievement"), "_key", "Konami");
			((IntVariable)Get(konami, "_mushroomPrize")).value = kPrize;
			((FloatVariable)Get(konami, "_visibleScrollRectY")).value = 0.1f;
			((FloatVariable)Get(konami, "_konamiCounterDuration")).value = 0.5f;

			// The code as the arrows show it: each arrow's sprite is its direction (down, left, right, up).
			int[] kActions = { InputAction.Down, InputAction.Left, InputAction.Right, InputAction.Up };
			Sprite[] sprites = (Sprite[])Get(konami, "_arrowSprites");
			Transform arrows = ((Transform)Get(konami, "_arrowParent"));
			int[] code = new int[arrows.childCount];
			for (int i = 0; i < code.Length; i++)
			{
				code[i] = kActions[Array.IndexOf(sprites, arrows.GetChild(i).GetComponent<Image>().sprite)];
			}
			Assert.Equal(4, code.Length);

			// Before the shelves are scrolled down the code is not taken.
			Press(code);
			Frames(code.Length * 2 + 2);
			Assert.Equal(100, ItemManager.I.money);

			// Scrolled to the bottom shelf (the shelves' content ten times the view's height, as the layout pass sizes it):
			// the code pays the prize once, marks the biome solved and fires the achievement.
			tools.content.sizeDelta = new Vector2(100f, 1000f);
			tools.verticalNormalizedPosition = 0f;
			Press(code);
			Frames(code.Length * 2 + 2);
			Assert.Equal(100 + kPrize, ItemManager.I.money);
			Assert.Equal(100 + kPrize, (int)SaveManager.I.activeSlot.itemStorage.money);
			Assert.True(SaveManager.I.activeSlot.konamiStorage.konami[BiomeName.NightForest]);
			Assert.Contains("Konami", SaveManager.I.achievements.simpleAchievements.keys);
			Press(code);
			Frames(code.Length * 2 + 2);
			Assert.Equal(100 + kPrize, ItemManager.I.money);

			// On the next visit the solved code is hidden.
			Press(InputAction.Back);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFL.ToString(), kDeltaTime, 60));
			konami = EnterShop().GetComponentInChildren<ShopKonamiCode>(true);
			Assert.False(((GameObject)Get(konami, "_root")).activeSelf);
		}

		/// <summary>Presses the primary player's buttons one frame each, at the start of a frame as the start's input driver does.</summary>
		private sealed class Presser : MonoBehaviour
		{
			public readonly Queue<int> actions = new Queue<int>();
			private int pressed = -1;

			private void FixedUpdate()
			{
				Rewired.Player player = Rewired.ReInput.players.GetPlayer(InputInternal.ConstsInternal.kPlayerId[0]);
				if (this.pressed >= 0)
				{
					player.SetButton(this.pressed, false);
					this.pressed = -1;
				}
				else if (this.actions.Count > 0)
				{
					this.pressed = this.actions.Dequeue();
					player.SetButton(this.pressed, true);
				}
			}
		}

		private Presser presser;

		private void Press(params int[] actions)
		{
			if (this.presser == null)
			{
				this.presser = new GameObject("Presser").AddComponent<Presser>();
				Object.DontDestroyOnLoad(this.presser.gameObject);
			}
			foreach (int action in actions)
			{
				this.presser.actions.Enqueue(action);
			}
		}

		/// <summary>
		/// Boots the start with no console input, and waits until the start's console reader has read the end of it: a
		/// reader still to start would otherwise take the next test's console as its own.
		/// </summary>
		internal static void Boot()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				Start.InputDriver driver = Object.FindObjectOfType<Start.InputDriver>();
				Start.ConsoleInput input = (Start.ConsoleInput)typeof(Start.InputDriver).GetField("input", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(driver);
				Assert.True(SpinWait.SpinUntil(() => input.ended, 5000));
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}

		// The boot's "--frames 0" ends with the loop's quit request, after which EngineLoop.Run runs nothing: step each frame.
		private static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Step(kDeltaTime);
			}
		}

		private ShopManager EnterShop()
		{
			SceneLoadManager.I.LoadScene(SceneName.NFS);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFS.ToString(), kDeltaTime, 60));
			Frames(2);
			Assert.Equal(SceneName.NFS, SceneLoadManager.I.currentSceneName);
			return UnitySemiSingleton<ShopManager>.I;
		}

		internal static T Child<T>(Transform parent, string name) where T : Component
		{
			GameObject child = new GameObject(name, typeof(RectTransform));
			child.transform.SetParent(parent, false);
			return typeof(T) == typeof(RectTransform) ? (T)(Component)child.transform : child.AddComponent<T>();
		}

		// The plainest value of each unset serialized field, as Supplies makes them: GameObjects and components on new
		// children, assets made, serializable classes made, arrays empty.
		internal static T Fill<T>(T target, int depth) where T : class
		{
			Transform host = (target as Component)?.transform;
			for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(ScriptableObject) && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true)) || field.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					object value = field.GetValue(target);
					if (value != null && !(value is Object && (Object)value == null))
					{
						continue;
					}
					Type fieldType = field.FieldType;
					if (fieldType == typeof(BaseGameUIAudioClipPreset))
					{
						fieldType = typeof(GameUIAudioClipPreset);
					}
					else if (fieldType == typeof(Graphic))
					{
						fieldType = typeof(Image);
					}
					if (fieldType == typeof(string))
					{
						value = "";
					}
					else if (fieldType.IsArray)
					{
						value = Array.CreateInstance(fieldType.GetElementType(), 0);
					}
					else if (fieldType == typeof(GameObject))
					{
						value = Child<RectTransform>(host, field.Name).gameObject;
					}
					else if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract && depth > 0)
					{
						value = Fill(Child<RectTransform>(host, field.Name).gameObject.AddComponentIfMissing(fieldType), depth - 1);
					}
					else if (typeof(ScriptableObject).IsAssignableFrom(fieldType) && !fieldType.IsAbstract)
					{
						value = ScriptableObject.CreateInstance(fieldType);
					}
					else if (!typeof(Object).IsAssignableFrom(fieldType) && fieldType.IsClass && !fieldType.IsAbstract && fieldType.IsDefined(typeof(SerializableAttribute), false) && depth > 0)
					{
						value = Fill(Activator.CreateInstance(fieldType, true), depth - 1);
					}
					else
					{
						continue;
					}
					field.SetValue(target, value);
				}
			}
			return target;
		}

		private static ToolItemPreset Tool(int id, ModificatorName name, ItemAccess access)
		{
			ToolItemPreset preset = ScriptableObject.CreateInstance<ToolItemPreset>();
			Set(preset, "_id", id);
			Set(preset, "_cost", 30);
			Set(preset, "_access", access);
			Set(preset, "_state", ItemState.Buy);
			Set(preset, "_modName", (ModificatorNameStableEnum)name);
			Set(preset, "_unlockInBiome", (BiomeNameStableEnum)BiomeName.NightForest);
			return preset;
		}
	}

	internal static class ShopSceneGameObjectExtensions
	{
		public static Component AddComponentIfMissing(this GameObject gameObject, Type type)
		{
			return gameObject.GetComponent(type) ?? gameObject.AddComponent(type);
		}
	}
}
