// The Resources and scene fields of the shop scenes, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		// The tools the shops sell (the first one's shelf is where a shop's routes begin): one, open to buy.
		private static readonly Supply[] kShopResources =
		{
			new Supply("ScriptableObjects/ToolItemPresetContainer", typeof(ToolItemPresetContainer),
				"_items._list:ToolItemPreset[1]._modName#Booster",
				"_items._list.0._access#Open",
				"_items._list.0._state#Buy",
				"_items._list.0._unlockInBiome#NightForest"),
		};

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
				"/Konami:ShopKonamiCode._achievement",
				"/Konami:ShopKonamiCode._mushroomPrize",
				"/Konami:ShopKonamiCode._visibleScrollRectY",
				"/Konami:ShopKonamiCode._konamiCounterDuration",
				"/Konami:ShopKonamiCode._arrowSprites[4]",
				"/Konami:ShopKonamiCode._shelfScrollRects[3]",
				"_shelfGen._prefab+RectTransform+ShopShelfData",
			}, Supplies.ShopTab(0), Supplies.ShopTab(1), Supplies.ShopTab(2), Supplies.Under("_shelfGen._prefab.ShopShelfData.",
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
		// (the generator's parent i) under its viewport.
		private static string[] ShopTab(int i)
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
				"_zoneManager.ShopMainZone._shelfPuller._scrollRects." + i + "._scrollRectHelper=_routeHelper._centerers." + i,
				"/Konami:ShopKonamiCode._shelfScrollRects." + i + "=" + tab + "scrollRect",
			};
		}
	}
}
