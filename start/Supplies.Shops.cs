// The Resources and scene fields of the shop scenes, in the table syntax of Supplies.cs.
using System;

namespace Start
{
	public static partial class Supplies
	{
		// The items (the five containers ItemServer loads), in their plainest form; ids, costs, probabilities and unlock
		// biomes are placeholders. The tools: every power-up ModificatorName names but the quest's own (the quest cannons'
		// shots, held as custom items), each new until its unlock biome opens it in that biome's shop; the cars and Chu's
		// skins: in every biome's row (one biome's row is loaded), the first of each in use, the other to buy; the arts:
		// each ArtName, locked, those with an Art class holding it as their prefab.
		private static readonly Supply[] kShopResources =
		{
			new Supply("ScriptableObjects/ToolItemPresetContainer", typeof(ToolItemPresetContainer), Supplies.ToolItems()),
			new Supply("ScriptableObjects/GearItemPresetContainer", typeof(GearItemPresetContainer), Supplies.BiomeItems("GearItemPreset",
				"_carName#Handicraft", "_carName#Ghost", 50)),
			new Supply("ScriptableObjects/LookItemPresetContainer", typeof(LookItemPresetContainer), Supplies.BiomeItems("LookItemPreset",
				"_chuSkinName#Regular", "_chuSkinName#chu123", 30)),
			new Supply("ScriptableObjects/CustomItemPresetContainer", typeof(CustomItemPresetContainer), Supplies.CustomItems()),
			new Supply("ScriptableObjects/ArtItemPresetContainer", typeof(ArtItemPresetContainer), Supplies.ArtItems()),
			// Chu's skins (the looks): the atlas Chu is drawn from (the target) and the model it was painted on are one white
			// pixel; the regular skin is white, chu123 orange (placeholder colours): wearing a look recolours the atlas.
			new Supply("Prefabs/Managers/ReskinManager", typeof(ReskinManager),
				"_storage._skinContainers.0._container:ChuSkinContainer._model.SetPixels#1,1,1,1",
				"_storage._skinContainers.0._container._target.SetPixels#1,1,1,1",
				"_storage._skinContainers.0._container._skins._list[2]",
				"_storage._skinContainers.0._container._skins._list.0.key#Regular",
				"_storage._skinContainers.0._container._skins._list.0.texture.SetPixels#1,1,1,1",
				"_storage._skinContainers.0._container._skins._list.1.key#chu123",
				"_storage._skinContainers.0._container._skins._list.1.texture.SetPixels#1,0.5,0,1"),
		};

		// The tools by unlock biome (two or three a biome, the last biome none), at 10 mushrooms each, probability 1, with a
		// slot item to show in the shelf and the backpack.
		private static string[] ToolItems()
		{
			string[][] byBiome =
			{
				new[] { "NightForest", "Booster", "Brake", "Jumper" },
				new[] { "WinterForest", "Axe", "Salt", "Bumper" },
				new[] { "GreenForest", "Bat", "Scissors", "Brush" },
				new[] { "Steppe", "Propeller", "Slam" },
				new[] { "RockyMountains", "Pick", "Battery" },
				new[] { "KeleCity", "Juicer", "Mushroomer" },
				new[] { "DustyDesert", "Flamethrower", "Stormshield" },
				new[] { "Swamp", "Gift", "SustainedScissors" },
			};
			System.Collections.Generic.List<string> entries = new System.Collections.Generic.List<string> { "_items._list:ToolItemPreset[19]" };
			int i = 0;
			foreach (string[] biome in byBiome)
			{
				for (int j = 1; j < biome.Length; j++, i++)
				{
					entries.AddRange(Supplies.Under("_items._list." + i + ".", "_id#" + (100 + i), "_cost#10", "_access#New", "_state#Buy",
						"_modName#" + biome[j], "_probability#1", "_isNormalizable#True", "_unlockInBiome#" + biome[0], "_prefab._frame#NONE"));
				}
			}
			return entries.ToArray();
		}

		// A biome-keyed container's rows (every biome, Final's too): the first item free and in use, the second new and
		// on sale at the cost, probability 1 (the one a biome may open at random).
		private static string[] BiomeItems(string presetType, string first, string second, int cost)
		{
			System.Collections.Generic.List<string> entries = new System.Collections.Generic.List<string> { "_items._list[9]" };
			int id = presetType == "GearItemPreset" ? 200 : 300;
			for (int i = 0; i < 9; i++)
			{
				string row = "_items._list." + i + ".";
				entries.Add(row + "_biomeName#" + (BiomeName)i);
				entries.Add(row + "_presets._list:" + presetType + "[2]");
				entries.AddRange(Supplies.Under(row + "_presets._list.0.", first, "_id#" + id, "_access#Unlocked", "_state#Using", "_prefab"));
				entries.AddRange(Supplies.Under(row + "_presets._list.1.", second, "_id#" + (id + 1), "_cost#" + cost, "_access#New",
					"_state#Buy", "_probability#1", "_prefab"));
			}
			return entries.ToArray();
		}

		// The quest cannons' shots (the custom items the main quest fills), probability 1.
		private static string[] CustomItems()
		{
			string[] names = { "Carrot", "Sapling", "Spray", "Suction" };
			System.Collections.Generic.List<string> entries = new System.Collections.Generic.List<string> { "_items._list:CustomItemPreset[4]" };
			for (int i = 0; i < names.Length; i++)
			{
				entries.AddRange(Supplies.Under("_items._list." + i + ".", "_id#" + (400 + i), "_modName#" + names[i], "_probability#1",
					"_isNormalizable#True", "_prefab._frame#NONE"));
			}
			return entries.ToArray();
		}

		private static string[] ArtItems()
		{
			string[] withClass = { "Bell", "Map", "Jar", "Walkman", "Meteorite", "Skull", "Firework" };
			System.Collections.Generic.List<string> entries = new System.Collections.Generic.List<string>();
			int i = 0;
			foreach (ArtName name in Enum.GetValues(typeof(ArtName)))
			{
				if (name == ArtName.NONE)
				{
					continue;
				}
				string art = "_arts._list." + i++ + ".";
				entries.Add(art + "_artName#" + name);
				if (Array.IndexOf(withClass, name.ToString()) >= 0)
				{
					// The big art as the music show's inventory opens it: its item and canvas group its own; the bell's ring.
					entries.Add(art + "_prefab:" + name + "Art+RectTransform+CanvasGroup");
					entries.Add(art + "_prefab._itemRectTransform=" + art + "_prefab.RectTransform");
					entries.Add(art + "_prefab._rootCanvasGroup=" + art + "_prefab.CanvasGroup");
					entries.Add(art + "_prefab._itemCanvasGroup=" + art + "_prefab.CanvasGroup");
					if (name == ArtName.Bell)
					{
						entries.Add(art + "_prefab._ringPrefab");
					}
				}
			}
			entries.Insert(0, "_arts._list[" + i + "]");
			return entries.ToArray();
		}

		// The biomes' shops share one manager; each goes back to its biome's landing.
		private static readonly Supply[] kShopScenes =
		{
			Supplies.ShopScene("NFS", "NFL"),
			Supplies.ShopScene("WFS", "WFL"),
			Supplies.ShopScene("GFS", "GFL"),
			Supplies.ShopScene("STS", "STL"),
			Supplies.ShopScene("RMS", "RML"),
			Supplies.ShopScene("KCS", "KCL"),
			Supplies.ShopScene("DDS", "DDL"),
			Supplies.ShopScene("SWS", "SWL"),
			Supplies.ShopScene("FBS", "FBL"),
		};

		// A shop scene (a method: partial files' static fields are set in no set order): the zone manager with the main
		// zone on its GameObject, the tabs (one per item type, in ItemType order) each with its scroll view, whose content
		// is the shelf generator's parent for that type and whose helper centers and pulls it, the route helper's
		// buttons, the shelf prefab, and the hidden arrow code, which no field names (its list of the scroll views is
		// made, then set to the tabs').
		private static Supply ShopScene(string scene, string landing)
		{
			return new Supply(scene, typeof(DALRITRO.Shops.ShopManager), Supplies.Join(new[]
			{
				"_landingSceneName#" + landing,
				"_zoneManager:ShopZoneManager+ShopMainZone",
				"_zoneManager.ShopMainZone._tabSwitcher=_tabSwitcher",
				"_zoneManager.ShopMainZone._shelfPuller._pullSound:GameUIAudioClipPreset",
				"_zoneManager.ShopMainZone._shelfPuller._scrollRects[3]",
				"_doorOpenSound:GameUIAudioClipPreset",
				"_tabSwitcher._tabSound:GameUIAudioClipPreset",
				"_tabSwitcher._tabs[3]",
				"_tabSwitcher._tabs.1.tabType#Gear",
				"_tabSwitcher._tabs.2.tabType#Look",
				"_shelfGen._parents:RectTransform[3]",
				"_routeHelper._exitBacklight:UIBacklightButton._button+Image",
				"_routeHelper._tabBacklights:UIBacklightButton[3]._button+Image",
				"_routeHelper._centerers[3]+RectTransform",
				"/Konami:ShopKonamiCode._root",
				"/Konami:ShopKonamiCode._arrowParent@/Konami:ShopKonamiCode._root",
				"/Konami:ShopKonamiCode._helloImage@/Konami:ShopKonamiCode._root",
				"/Konami:ShopKonamiCode._imagePrefab",
				"/Konami:ShopKonamiCode._mushroomCounter:ShroomCounter._countText",
				"/Konami:ShopKonamiCode._equipSource",
				// The code's achievement (the biome's), prize and thresholds (a variable's runtime value is its asset's value,
				// which the engine copies on load: both set).
				"/Konami:ShopKonamiCode._achievement._key#" + scene.Substring(0, 2) + "_Konami",
				"/Konami:ShopKonamiCode._mushroomPrize._value#100",
				"/Konami:ShopKonamiCode._mushroomPrize.value#100",
				"/Konami:ShopKonamiCode._visibleScrollRectY._value#0.1",
				"/Konami:ShopKonamiCode._visibleScrollRectY.value#0.1",
				"/Konami:ShopKonamiCode._konamiCounterDuration._value#0.5",
				"/Konami:ShopKonamiCode._konamiCounterDuration.value#0.5",
				"/Konami:ShopKonamiCode._arrowSprites[4]",
				"/Konami:ShopKonamiCode._shelfScrollRects[3]",
				"_shelfGen._prefab+RectTransform+ShopShelfData",
				// The exit button leaves; the tab buttons (each one up from the next, the first one up to the exit) open their tabs.
				"_routeHelper._exitBacklight._button.onClick.AddPersistentListener=Leave",
				"_routeHelper._tabBacklights.0._button.onClick.AddPersistentListener=_tabSwitcher.ButtonTool",
				"_routeHelper._tabBacklights.1._button.onClick.AddPersistentListener=_tabSwitcher.ButtonGear",
				"_routeHelper._tabBacklights.2._button.onClick.AddPersistentListener=_tabSwitcher.ButtonLook",
				"_routeHelper._tabBacklights.0._route.m_Up=_routeHelper._exitBacklight",
				"_routeHelper._tabBacklights.0._route.m_Down=_routeHelper._tabBacklights.1",
				"_routeHelper._tabBacklights.1._route.m_Up=_routeHelper._tabBacklights.0",
				"_routeHelper._tabBacklights.1._route.m_Down=_routeHelper._tabBacklights.2",
				"_routeHelper._tabBacklights.2._route.m_Up=_routeHelper._tabBacklights.1",
				// A shelf: its cover's button pulls it open, its buy and refund halves lead to each other; the cover, the
				// corners and the amount are hidden until the shelf shows them.
				"_shelfGen._prefab.ShopShelfData.openBacklight._onPress.AddPersistentListener=_shelfGen._prefab.ShopShelfData.open.OnOpenButtonPress",
				"_shelfGen._prefab.ShopShelfData.buySplitBacklight._route.m_Right=_shelfGen._prefab.ShopShelfData.refundSplitBacklight",
				"_shelfGen._prefab.ShopShelfData.refundSplitBacklight._route.m_Left=_shelfGen._prefab.ShopShelfData.buySplitBacklight",
				"_shelfGen._prefab.ShopShelfData.open.gameObject.SetActive#False",
				"_shelfGen._prefab.ShopShelfData.newCornerObject.SetActive#False",
				"_shelfGen._prefab.ShopShelfData.lockedShelfObject.SetActive#False",
				"_shelfGen._prefab.ShopShelfData.amountObject.SetActive#False",
			}, Supplies.ShopTab(0, 19), Supplies.ShopTab(1, 2), Supplies.ShopTab(2, 2), Supplies.Under("_shelfGen._prefab.ShopShelfData.",
				"amountObject", "costObject", "newCornerObject", "lockedShelfObject", "buyButtonRoot", "splitButtonsRoot",
				"buySplitShadow", "refundSplitShadow", "fullShadow", "itemParent", "costText", "amountText", "nameLocalizable",
				"buySplitStateHelper", "refundSplitStateHelper", "open._rectTransform", "open._openSound:GameUIAudioClipPreset",
				"amountPuncher", "costPuncher", "buttonSprites",
				"buyBacklight._button+Image", "buySplitBacklight._button+Image", "refundSplitBacklight._button+Image",
				"lockedBacklight._graphic:Image", "openBacklight._graphic:Image",
				"buySound:GameUIAudioClipPreset", "cantBuySound:GameUIAudioClipPreset", "equipSound:GameUIAudioClipPreset",
				"refundSound:GameUIAudioClipPreset", "cantRefundSound:GameUIAudioClipPreset")));
		}

		// Tab i: its root, animator and frame; the route helper's scroll view i (with its helper) under the root, its content
		// (the generator's parent i) under its viewport, as tall as its shelves (each the prefab's 100) with its top at the
		// viewport's (the scroll at its top).
		private static string[] ShopTab(int i, int shelves)
		{
			string tab = "_tabSwitcher._tabs." + i + ".";
			return new[]
			{
				tab + "root",
				tab + "animator",
				tab + "frame",
				"_routeHelper._centerers." + i + ".transform.SetParent=" + tab + "root.transform",
				tab + "scrollRect=_routeHelper._centerers." + i + ".ScrollRect",
				tab + "scrollRect.viewport",
				tab + "scrollRect.content=_shelfGen._parents." + i,
				"_shelfGen._parents." + i + ".SetParent=" + tab + "scrollRect.viewport",
				"_shelfGen._parents." + i + ".sizeDelta#100," + (shelves * 100),
				"_shelfGen._parents." + i + ".localPosition#0," + (50 - shelves * 50) + ",0",
				"_zoneManager.ShopMainZone._shelfPuller._scrollRects." + i + "._scrollRectHelper=_routeHelper._centerers." + i,
				"/Konami:ShopKonamiCode._shelfScrollRects." + i + "=" + tab + "scrollRect",
			};
		}

		// The race's backpack in each usual race (applied after kRaceScenes' entries for the same managers): the bag's
		// sounds, its tool tab's slots, the power-up slots' buttons and icons (one per ModificatorName, each a prefab the slots pool),
		// and each car's power-ups (Supplies.Races.cs: CarPowerUps), with their presets (the presets' own values) and holders.
		private static readonly Supply[] kShopRaceScenes =
		{
			new Supply(null, typeof(NFR_Manager), Supplies.RaceBackpack()),
			new Supply(null, typeof(WFR_Manager), Supplies.RaceBackpack()),
			new Supply(null, typeof(GFR_Manager), Supplies.RaceBackpack()),
			new Supply(null, typeof(STR_Manager), Supplies.RaceBackpack()),
			new Supply(null, typeof(RMR_Manager), Supplies.RaceBackpack()),
			new Supply(null, typeof(KCR_Manager), Supplies.RaceBackpack()),
			new Supply(null, typeof(DDR_Manager), Supplies.Join(Supplies.RaceBackpack(), Supplies.DesertBattery())),
			new Supply(null, typeof(SWR_Manager), Supplies.RaceBackpack()),
		};

		private static string[] RaceBackpack()
		{
			System.Collections.Generic.List<string> entries = new System.Collections.Generic.List<string>
			{
				"/RaceInventory._audios",
				"/RaceInventory._tabs.0._toggle._button+Image",
				"/RaceInventory._tabs.0._toggle._opened",
				"/RaceInventory._tabs.0._toggle._closed",
				"/RaceInventory._tabs.0._badge",
				"/RaceInventory._tabs.0._slots:InventoryToolSlot[4]._itemParent",
				"/RaceInventory._tabs.0._slots:InventoryToolSlot[4]._countText",
				"/RaceInventory._tabs.0._slots:InventoryToolSlot[4]._corner",
				"/RaceInventory._tabs.0._slots:InventoryToolSlot[4]._frame",
				"/RaceInventory._tabs.0._slots:InventoryToolSlot[4]._badge",
				// A power-up slot's highlight presses the slot's own button (the one the slot listens to).
				"/Slots._slots[3]._button+Image",
				"/Slots._slots.0._backlight._button=/Slots._slots.0._button",
				"/Slots._slots.1._backlight._button=/Slots._slots.1._button",
				"/Slots._slots.2._backlight._button=/Slots._slots.2._button",
				"/Slots._container._values:UIModificatorController[23]+RectTransform",
				"/Slots._container._values:UIModificatorController[23]._config",
				"/Slots._container._values:UIModificatorController[23]._icon",
				"/Slots._container._values:UIModificatorController[23]._back",
				"/Slots._container._values:UIModificatorController[23]._usualFrame+RectTransform",
				"/Slots._container._values:UIModificatorController[23]._activeFrame+RectTransform",
				"/Slots._container._values:UIModificatorController[23]._activeGlow+RectTransform",
				"/Slots._container._values:UIModificatorController[23]._framesGroup",
				"/Slots._container._values:UIModificatorController[23]._commonGroup",
			};
			// The backpack's tabs' input zones (its one close button both the front and the back one).
			entries.AddRange(Supplies.InventoryTabZones("/RaceInventory", 0));
			int i = 0;
			foreach (ModificatorName name in Enum.GetValues(typeof(ModificatorName)))
			{
				if (name != ModificatorName.None)
				{
					entries.Add("/Slots._container._values." + i++ + "._name#" + name);
				}
			}
			// Each car's power-ups: the modificator, its own fields, and its holder (by holder name) with the holder's fields.
			string[][] powerUps = Supplies.CarPowerUps();
			for (int car = 0; car < 2; car++)
			{
				string controller = "_vehicleLoader._vehicleContainer._vehicles._list." + car + "._modificatorController";
				string holders = controller + ".ModificatorHolderDispatcher._holderPrefabs._holders._list";
				entries.Add(controller + "+ModificatorHolderDispatcher");
				entries.Add(holders + "[" + Array.FindAll(powerUps, p => p.Length > 2).Length + "]");
				entries.Add(controller + "._persistentModificators:BrakeModificator[" + powerUps.Length + "]");
				for (int m = 0, h = 0; m < powerUps.Length; m++)
				{
					string[] powerUp = powerUps[m];
					string modificator = controller + "._persistentModificators." + m;
					entries.Add(modificator + ":" + powerUp[0] + "Modificator");
					foreach (string field in powerUp[1].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
					{
						entries.Add(modificator + "." + field);
					}
					if (powerUp.Length > 2)
					{
						entries.Add(holders + "." + h + ".type#" + powerUp[2]);
						entries.Add(holders + "." + h + ".prefab:" + powerUp[2] + "ModificatorHolder");
						for (int f = 3; f < powerUp.Length; f++)
						{
							// A field begun with "+" puts a component on the holder itself; "=.x" is x under the holder.
							entries.AddRange(Supplies.Under(holders + "." + h + ".prefab", (powerUp[f][0] == '+' ? "" : ".") + powerUp[f]));
						}
						h++;
					}
				}
			}
			return entries.ToArray();
		}
	}
}
