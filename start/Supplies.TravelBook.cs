// The travel book's Resources and scene fields, in the table syntax of Supplies.cs: the photo samples the photos are
// rendered from, the journal prefab, the inventories' art tab that opens it and the landings' item inventory.
using System;
using DALRITRO.Landings;
using TravelBook;

namespace Start
{
	public static partial class Supplies
	{
		private const string kPhotoSampleContainerPath = "ScriptableObjects/TravelBookPhotoSampleContainer";

		private static readonly Supply[] kTravelBookResources =
		{
			new Supply(Supplies.kPhotoSampleContainerPath, typeof(TravelBookInternal.TravelBookPhotoSampleContainer), Supplies.PhotoSamples()),
		};

		private static readonly Supply[] kTravelBookScenes = Supplies.LandingItemInventories();

		// One sample per photo, its background a blank sprite (a placeholder).
		private static string[] PhotoSamples()
		{
			ContentName[] photos = Array.FindAll((ContentName[])Enum.GetValues(typeof(ContentName)),
				name => TravelBookHelper.GetContentType(name) == ContentType.Photo);
			string[] entries = new[] { "_items._list[" + photos.Length + "]" };
			for (int i = 0; i < photos.Length; i++)
			{
				entries = Supplies.Join(entries, new[]
				{
					"_items._list." + i + "._contentName#" + photos[i],
					"_items._list." + i + "._backgroundRenderer:SpriteRenderer.sprite",
				});
			}
			return entries;
		}

		// Each landing's item inventory, a child of the scene like the pet inventory, with its tool tab's four slots (as the race's) and its art tab; the
		// world's bag button presses the inventory's bag button; the tabs' input zones.
		private static Supply[] LandingItemInventories()
		{
			Type[] managers = { typeof(NFL_Manager), typeof(WFL_Manager), typeof(GFL_Manager), typeof(STL_Manager), typeof(RML_Manager),
				typeof(KCL_Manager), typeof(DDL_Manager), typeof(SWL_Manager), typeof(FBL_Manager) };
			string[] fields = Supplies.Join(new[]
			{
				"/ItemInventory:LND_ItemInventory._inventoryAnimator.runtimeAnimatorController.behaviours.0:InventoryCloseStateEnterAnimatorBehaviour",
				"/ItemInventory._bagAnimator",
				"/ItemInventory._bagBacklight._button+Image",
				"/ItemInventory._closeBodyBacklights[2]._button+Image",
				"/ItemInventory._note._text",
				"/ItemInventory._note._firstLine",
				"/ItemInventory._note._secondLine",
				"/ItemInventory._eclipse",
				"/ItemInventory._audios",
				"/ItemInventory._tabs[2]",
				"/ItemInventory._tabs.0:InventoryToolTab._canvasGroup",
				"/ItemInventory._tabs.0._gumSlotItemPrefab._frame#NONE",
				"/ItemInventory._tabs.0._toggle._button+Image",
				"/ItemInventory._tabs.0._toggle._opened",
				"/ItemInventory._tabs.0._toggle._closed",
				"/ItemInventory._tabs.0._badge",
				"/ItemInventory._tabs.0._slots:InventoryToolSlot[4]._itemParent",
				"/ItemInventory._tabs.0._slots:InventoryToolSlot[4]._countText",
				"/ItemInventory._tabs.0._slots:InventoryToolSlot[4]._corner",
				"/ItemInventory._tabs.0._slots:InventoryToolSlot[4]._frame",
				"/ItemInventory._tabs.0._slots:InventoryToolSlot[4]._badge",
				"_routeHelper._inventoryBagBacklight._buttonEvent.AddPersistentListener=/ItemInventory._bagBacklight.Press",
			}, Supplies.ArtTab("/ItemInventory"), Supplies.InventoryTabZones("/ItemInventory", 1));
			return Array.ConvertAll(managers, manager => new Supply(null, manager, fields));
		}

		// The inventory's tab zones on the scene's zone manager, each with its tab's button (opening it) and the other's, the
		// body's front close button (the first) and its back one; the art tab's zone walks its first row of slots: the
		// travel book's, then two art slots' places (empty: no art slot is supplied, the tab disables its slots it has no
		// art for).
		private static string[] InventoryTabZones(string inventory, int backClose)
		{
			string[] zones = { "InventoryToolTabZone", "InventoryArtTabZone" };
			System.Collections.Generic.List<string> entries = new System.Collections.Generic.List<string>();
			for (int tab = 0; tab < 2; tab++)
			{
				string path = "_zoneManager." + zones[tab] + ".";
				entries.AddRange(new[]
				{
					"_zoneManager+" + zones[tab],
					path + "_tab=" + inventory + "._tabs." + tab,
					path + "_tabBacklight:UIBacklightButton._button=" + inventory + "._tabs." + tab + "._toggle._button",
					path + "_tabBacklight._button.onClick.AddPersistentListener=" + inventory + "._tabs." + tab + ".OnOpenButtonPress",
					path + "_frontCloseBacklight=" + inventory + "._closeBodyBacklights.0",
					path + "_backCloseBacklight=" + inventory + "._closeBodyBacklights." + backClose,
				});
			}
			return Supplies.Join(entries.ToArray(), new[]
			{
				"_zoneManager.InventoryToolTabZone._otherTabBacklights[1]",
				"_zoneManager.InventoryToolTabZone._otherTabBacklights.0=_zoneManager.InventoryArtTabZone._tabBacklight",
				"_zoneManager.InventoryArtTabZone._otherTabBacklights[1]",
				"_zoneManager.InventoryArtTabZone._otherTabBacklights.0=_zoneManager.InventoryToolTabZone._tabBacklight",
				"_zoneManager.InventoryArtTabZone._slots[3]",
				"_zoneManager.InventoryArtTabZone._slots.0=" + inventory + "._tabs.1._travelBookSlot",
				"_zoneManager.InventoryArtTabZone._slots.1:InventoryArtSlot._backlight:UIBacklightButton._button+Image",
				"_zoneManager.InventoryArtTabZone._slots.2:InventoryArtSlot._backlight:UIBacklightButton._button+Image",
				"_zoneManager.InventoryArtTabZone._slots.1.gameObject.SetActive#False",
				"_zoneManager.InventoryArtTabZone._slots.2.gameObject.SetActive#False",
			});
		}

		// The inventory's art tab (second by InventoryTabName): its travel book slot opens the journal.
		private static string[] ArtTab(string inventory)
		{
			string tab = inventory + "._tabs.1";
			return Supplies.Join(new[]
			{
				tab + ":InventoryArtTab._canvasGroup",
				tab + "._toggle._button+Image",
				tab + "._toggle._opened",
				tab + "._toggle._closed",
				tab + "._badge",
				tab + "._travelBookParent",
				tab + "._travelBookSlot._badge",
				tab + "._travelBookSlot._artTab=" + tab,
				tab + "._travelBookSlot._backlight:UIBacklightButton._button+Image",
				tab + "._travelBookSlot._backlight._button.onClick.AddPersistentListener=" + tab + "._travelBookSlot.OnPress",
			}, Supplies.Under(tab + "._travelBookPrefab", Supplies.Journal()));
		}

		// The journal prefab: controller, worker, content manager, navigator and input zone on its root, two pages each
		// holding half of the book's contents, each content's highlight a button that opens it.
		private static string[] Journal()
		{
			string[] entries = new[]
			{
				"+RectTransform+TravelBookWorker+TravelBookContentManager+TravelBookNavigator+TravelBookZone",
				"._bodyRootCanvasGroup",
				"._inputZone=.TravelBookZone",
				"._worker=.TravelBookWorker",
				"._contentManager=.TravelBookContentManager",
				"._navigator=.TravelBookNavigator",
				".TravelBookWorker._rootCanvas",
				".TravelBookWorker._leftRootCanvasGroup",
				".TravelBookWorker._rightRootCanvasGroup",
				".TravelBookWorker._root+RectTransform",
				".TravelBookWorker._flipRoot+RectTransform",
				".TravelBookWorker._leftRoot+RectTransform",
				".TravelBookWorker._rightRoot+RectTransform",
				".TravelBookWorker._nextLeftRoot+RectTransform",
				".TravelBookWorker._nextRightRoot+RectTransform",
				".TravelBookWorker._flipLongDuration",
				".TravelBookWorker._flipShortDuration",
				".TravelBookWorker._pages[2]+RectTransform+Canvas+CanvasGroup",
				".TravelBookContentManager._worker=.TravelBookWorker",
				".TravelBookContentManager._pages=.TravelBookWorker._pages",
				".TravelBookContentManager._eclipse._eclipse+RawImage",
				".TravelBookContentManager._closeContentButtonUsualPoint",
				".TravelBookNavigator._worker=.TravelBookWorker",
				".TravelBookNavigator._inputZone=.TravelBookZone",
				".TravelBookNavigator._defaultPage=.TravelBookWorker._pages.0",
				".TravelBookNavigator._pages=.TravelBookWorker._pages",
				".TravelBookNavigator._leftArrowBacklight:UIBacklightSimple._graphic:RawImage",
				".TravelBookNavigator._rightArrowBacklight:UIBacklightSimple._graphic:RawImage",
				".TravelBookZone._persistentBacklights:UIBacklightSimple[1]._graphic:RawImage",
				".TravelBookZone._travelBook=.TravelBookZone.TravelBookController",
				".TravelBookZone._contentManager=.TravelBookContentManager",
				".TravelBookZone._leftArrowBacklight=.TravelBookNavigator._leftArrowBacklight",
				".TravelBookZone._rightArrowBacklight=.TravelBookNavigator._rightArrowBacklight",
			};
			foreach (string name in new[] { "_closeBookBackBacklight", "_closeBookFrontBacklight", "_closeContentBackBacklight", "_closeContentFrontBacklight" })
			{
				entries = Supplies.Join(entries, new[]
				{
					".TravelBookContentManager." + name + ":UIBacklightSimple._graphic:RawImage",
					".TravelBookZone." + name + "=.TravelBookContentManager." + name,
				});
			}
			// Every content of the book, half on each page, each of the class its type names; its preset's scales all 1, a sound
		// each (placeholders).
			ContentName[] names = (ContentName[])Enum.GetValues(typeof(ContentName));
			int half = (names.Length + 1) / 2;
			for (int i = 0; i < 2; i++)
			{
				string page = ".TravelBookWorker._pages." + i;
				int count = Math.Min(half, names.Length - i * half);
				entries = Supplies.Join(entries, new[]
				{
					page + "._canvas=" + page + ".Canvas",
					page + "._canvasGroup=" + page + ".CanvasGroup",
					page + "._rectTransform=" + page + ".RectTransform",
					page + "._shadow",
					page + "._arrowRouteBacklight:UIBacklightSimple._graphic:RawImage",
					page + "._defaultBacklight:UIBacklightSimple._graphic:RawImage",
					page + "._overlapNormDuration",
					page + "._shadowEndValue",
					page + "._contents[" + count + "]",
				});
				for (int k = 0; k < count; k++)
				{
					ContentName name = names[i * half + k];
					string content = page + "._contents." + k;
					ContentType type = TravelBookHelper.GetContentType(name);
					entries = Supplies.Join(entries, new[]
					{
						content + ":TravelBook" + type + "+RectTransform",
						content + "._name#" + name,
						content + "._preset._openAudios[1]",
						content + "._preset._closeAudios[1]",
						content + "._preset._postAudios[1]",
						content + "._preset._idleScale#1,1,1",
						content + "._preset._postScale#1,1,1",
						content + "._preset._squeezeScale#1,1,1",
						content + "._preset._openScale#1,1,1",
						content + "._self+RectTransform+RawImage",
						content + "._copyParent",
						content + "._badge",
						content + "._backlight:UIBacklightButton._button+Image",
						content + "._backlight._button.onClick.AddPersistentListener=" + content + ".OnOpenButtonPress",
						content + "._souvenirParts[1]",
					}, type != ContentType.Photo ? new string[0] : new[]
					{
						content + "._image=" + content + "._self.RawImage",
						content + "._closeButtonPoint",
					});
				}
				// A page's contents in a row: Left and Right move between neighbours.
				for (int k = 0; k + 1 < count; k++)
				{
					string content = page + "._contents." + k + "._backlight", next = page + "._contents." + (k + 1) + "._backlight";
					entries = Supplies.Join(entries, new[] { content + "._route.m_Right=" + next, next + "._route.m_Left=" + content });
				}
			}
			return entries;
		}
	}
}
