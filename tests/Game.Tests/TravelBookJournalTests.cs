// The travel book's journal UI: the journal prefab (controller, worker, pages, photos, content manager, navigator,
// input zone) built as the prefab holds it, opened as the inventory's art tab opens it.
using System;
using System.Reflection;
using TravelBook;
using TravelBookInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.UI;

	[Collection("Engine")]
	public class TravelBookJournalTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		[Fact]
		public void TheOpenedJournalShowsAnUnlockedPhotoWithItsSouvenirsAndALockedOneWithout()
		{
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			Assert.True(EngineLoop.RunUntil(() => SaveManager.I != null, kDeltaTime, 10));
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
			// The journal keeps its photos' states up to date in a landing.
			SceneLoadManager.I.LoadScene(SceneName.NFL);
			Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.NFL, kDeltaTime, 10));
			TravelBookManager.I.UnlockPhoto(ContentName.WF_Photo_Lake);

			GameObject root = new GameObject("TravelBook", typeof(RectTransform));
			TravelBookController book = root.AddComponent<TravelBookController>();
			TravelBookWorker worker = root.AddComponent<TravelBookWorker>();
			TravelBookContentManager contents = root.AddComponent<TravelBookContentManager>();
			TravelBookNavigator navigator = root.AddComponent<TravelBookNavigator>();
			TravelBookZone zone = root.AddComponent<TravelBookZone>();
			TravelBookPhoto unlocked = Photo(root, ContentName.WF_Photo_Lake);
			TravelBookPhoto locked = Photo(root, ContentName.DD_Photo_Boss);
			TravelBookPage left = Page(root, "Left", unlocked);
			TravelBookPage right = Page(root, "Right", locked);
			TravelBookPage[] pages = new TravelBookPage[] { left, right };

			Set(book, "_bodyRootCanvasGroup", Child(root, "Body").AddComponent<CanvasGroup>());
			Set(book, "_inputZone", zone);
			Set(book, "_worker", worker);
			Set(book, "_contentManager", contents);
			Set(book, "_navigator", navigator);
			Set(book, "_openAudio", new UIAudioClip());
			Set(book, "_closeAudio", new UIAudioClip());
			Set(worker, "_rootCanvas", Child(root, "Canvas").AddComponent<Canvas>());
			Set(worker, "_leftRootCanvasGroup", Child(root, "LeftGroup").AddComponent<CanvasGroup>());
			Set(worker, "_rightRootCanvasGroup", Child(root, "RightGroup").AddComponent<CanvasGroup>());
			foreach (string name in new string[] { "_root", "_flipRoot", "_leftRoot", "_rightRoot", "_nextLeftRoot", "_nextRightRoot" })
			{
				Set(worker, name, Child(root, name, true).GetComponent<RectTransform>());
			}
			Set(worker, "_flipLongDuration", ScriptableObject.CreateInstance<FloatVariable>());
			Set(worker, "_flipShortDuration", ScriptableObject.CreateInstance<FloatVariable>());
			Set(worker, "_pages", pages);
			Set(contents, "_worker", worker);
			Set(contents, "_pages", pages);
			foreach (string name in new string[] { "_closeBookBackBacklight", "_closeBookFrontBacklight", "_closeContentBackBacklight", "_closeContentFrontBacklight" })
			{
				Set(contents, name, Backlight(root, name));
				Set(zone, name, Backlight(root, name));
			}
			Set(navigator, "_worker", worker);
			Set(navigator, "_inputZone", zone);
			Set(navigator, "_defaultPage", left);
			Set(navigator, "_pages", pages);
			Set(navigator, "_leftArrowBacklight", Backlight(root, "LeftArrow"));
			Set(navigator, "_rightArrowBacklight", Backlight(root, "RightArrow"));
			Set(zone, "_persistentBacklights", new BaseBacklight[] { Backlight(root, "CloseBook") });
			Set(zone, "_travelBook", book);
			Set(zone, "_contentManager", contents);
			Set(zone, "_leftArrowBacklight", Backlight(root, "LeftArrow"));
			Set(zone, "_rightArrowBacklight", Backlight(root, "RightArrow"));
			root.SetActive(false);

			// The inventory's art tab instantiates the journal prefab, inits it with its zones and opens it.
			InputZoneManager zones = new GameObject("Zones").AddComponent<RaceZoneManager>();
			zones.Init();
			TravelBookController journal = Object.Instantiate(book);
			journal.gameObject.SetActive(true);
			journal.Init(zones);
			Assert.True(journal.hasNewContent);
			Assert.True(journal.Open());

			TravelBookPhoto[] photos = journal.GetComponentsInChildren<TravelBookPhoto>(true);
			TravelBookPhoto shownUnlocked = Array.Find(photos, photo => photo.contentName == ContentName.WF_Photo_Lake);
			TravelBookPhoto shownLocked = Array.Find(photos, photo => photo.contentName == ContentName.DD_Photo_Boss);
			Assert.Equal(ContentState.Unlocked, shownUnlocked.state);
			Assert.True(Find(shownUnlocked, "Souvenir").activeSelf);
			Assert.Equal(ContentState.Locked, shownLocked.state);
			Assert.False(Find(shownLocked, "Souvenir").activeSelf);
		}

		private static TravelBookPhoto Photo(GameObject root, ContentName name)
		{
			GameObject owner = Child(root, name.ToString(), true);
			TravelBookPhoto photo = owner.AddComponent<TravelBookPhoto>();
			GameObject self = Child(owner, "Self", true);
			self.AddComponent<RawImage>();
			GameObject souvenir = Child(owner, "Souvenir");
			Set(photo, "_name", (ContentNameStableEnum)name);
			Set(photo, "_preset", ScriptableObject.CreateInstance<TravelBookContentPreset>());
			Set(photo, "_self", self.GetComponent<RectTransform>());
			Set(photo, "_copyParent", owner.transform);
			Set(photo, "_badge", Child(owner, "Badge").AddComponent<Badge>());
			Set(photo, "_backlight", Backlight(owner, "Backlight"));
			Set(photo, "_souvenirParts", new GameObject[] { souvenir });
			Set(photo, "_image", self.GetComponent<RawImage>());
			Set(photo, "_closeButtonPoint", owner.transform);
			return photo;
		}

		private static TravelBookPage Page(GameObject root, string name, TravelBookContent content)
		{
			GameObject owner = Child(root, name, true);
			TravelBookPage page = owner.AddComponent<TravelBookPage>();
			Set(page, "_canvas", owner.AddComponent<Canvas>());
			Set(page, "_canvasGroup", owner.AddComponent<CanvasGroup>());
			Set(page, "_rectTransform", owner.GetComponent<RectTransform>());
			Set(page, "_shadow", Child(owner, "Shadow").AddComponent<RawImage>());
			Set(page, "_arrowRouteBacklight", Backlight(owner, "Route"));
			Set(page, "_defaultBacklight", Backlight(owner, "Default"));
			Set(page, "_overlapNormDuration", ScriptableObject.CreateInstance<FloatVariable>());
			Set(page, "_shadowEndValue", ScriptableObject.CreateInstance<FloatVariable>());
			Set(page, "_contents", new TravelBookContent[] { content });
			return page;
		}

		private static BaseBacklight Backlight(GameObject parent, string name)
		{
			GameObject owner = Child(parent, name, true);
			UIBacklightSimple backlight = owner.AddComponent<UIBacklightSimple>();
			Set(backlight, "_graphic", owner.AddComponent<RawImage>());
			return backlight;
		}

		private static GameObject Find(Component owner, string name)
		{
			foreach (Transform child in owner.GetComponentsInChildren<Transform>(true))
			{
				if (child.name == name && child.parent == owner.transform)
				{
					return child.gameObject;
				}
			}
			return null;
		}

		private static GameObject Child(GameObject parent, string name, bool isRect = false)
		{
			GameObject child = new GameObject(name);
			if (isRect)
			{
				child.AddComponent<RectTransform>();
			}
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		private static void Set(object owner, string name, object value)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					field.SetValue(owner, value);
					return;
				}
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}
	}
}
