// The music show challenge (SWE): the artefact inventory, whose slots hold the player's arts and open one only for
// the musician it belongs to.
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class EventInventoryTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The player owns the bell (the wolf's artefact) and the meteorite (no artefact of the show); the scene's inventory
		// has three slots. Loaded, the slots hold the two arts in order and the third is off. The deerman's holder pressed,
		// neither art opens (the bell is not theirs, the meteorite nobody's); the wolf's holder pressed, the bell's slot
		// opens the bell (watched, on its way to the stand) and the inventory closes. Opened again, the bell has left the
		// slots: the meteorite holds the first, the others are off.
		[Fact]
		public void ASlotOpensItsArtOnlyForItsMusicianAndTheArtLeavesTheSlotsOnceUsed()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			SWE_InventoryArtSlot[] slots = null;
			Action<Scene> build = null;
			try
			{
				ArtItemPresetContainer arts = ScriptableObject.CreateInstance<ArtItemPresetContainer>();
				Fields.Set(Fields.Get(arts, "_arts"), "_list", new[] { Preset(ArtName.Bell, RaceStage.Prefab<BellArt>("BellArt")),
					Preset(ArtName.Meteorite, RaceStage.Prefab<MeteoriteArt>("MeteoriteArt")) });
				Resources.Register("ScriptableObjects/ArtItemPresetContainer", arts);
				EventScenes.Boot();
				ItemManager.I.UnlockArt(ArtName.Bell);
				ItemManager.I.UnlockArt(ArtName.Meteorite);
				build = EngineLoop.SceneContent;
				EngineLoop.SceneContent = scene =>
				{
					build(scene);
					if (scene.name == "SWE")
					{
						slots = GiveInventoryItems();
					}
				};
				SceneLoadManager.I.LoadScene(SceneName.SWE);
				Assert.True(EngineLoop.RunUntil(() => SWE_Manager.I != null, kDeltaTime, 10));
				EventScenes.Frames(5);
				SWE_Manager manager = SWE_Manager.I;
				Assert.Equal(new[] { ArtName.Bell, ArtName.Meteorite }, new[] { slots[0].artName, slots[1].artName });
				Assert.False(slots[2].gameObject.activeSelf);

				manager.OnArtefactHolderPress(SWE_Musician.Deerman);
				slots[0].OnPress();
				slots[1].OnPress();
				Assert.Equal(ArtState.New, State(ArtName.Bell));
				Assert.Equal(ArtState.New, State(ArtName.Meteorite));

				manager.OnArtefactHolderPress(SWE_Musician.Wolf);
				slots[0].OnPress();
				Assert.Equal(ArtState.Unlocked, State(ArtName.Bell));
				Assert.False((bool)Fields.Get(SWE_Inventory.I, "_isOpened"));
				manager.OnArtefactHolderPress(SWE_Musician.Wolf);
				Assert.Equal(ArtName.Meteorite, slots[0].artName);
				Assert.False(slots[1].gameObject.activeSelf);
			}
			finally
			{
				if (build != null)
				{
					EngineLoop.SceneContent = build;
				}
				Resources.ClearRegistry();
				Console.SetIn(stdin);
			}
		}

		private static ArtState State(ArtName name)
		{
			foreach (DALRITRO.Items.ArtItem art in ItemManager.I.GetAvailableArts())
			{
				if (art.artName == name)
				{
					return art.state;
				}
			}
			return ArtState.Locked;
		}

		private static ArtItemPreset Preset(ArtName name, Art prefab)
		{
			ArtItemPreset preset = ScriptableObject.CreateInstance<ArtItemPreset>();
			Fields.Set(preset, "_artName", name);
			Fields.Set(preset, "_state", ArtState.Locked);
			Fields.Set(preset, "_prefab", prefab);
			return preset;
		}

		// What the scene's inventory window holds beyond the start's table (three slots), set once the manager woke, before
		// its Start: the item prefabs of both arts.
		private static SWE_InventoryArtSlot[] GiveInventoryItems()
		{
			SWE_Inventory inventory = SWE_Manager.I.GetComponentInChildren<SWE_Inventory>(true);
			Fields.Set(inventory, "_itemPrefabs", new[] { Item(ArtName.Bell), Item(ArtName.Meteorite) });
			return (SWE_InventoryArtSlot[])Fields.Get(inventory, "_slots");
		}

		private static InventoryArtSlotItem Item(ArtName name)
		{
			GameObject prefab = EngineLoop.CreatePrefab(name + "Item");
			prefab.AddComponent<RectTransform>();
			InventoryArtSlotItem item = prefab.AddComponent<InventoryArtSlotItem>();
			Fields.Set(item, "_artName", (ArtNameStableEnum)name);
			RaceStage.Fill(item, prefab.transform, 0);
			return item;
		}
	}
}
