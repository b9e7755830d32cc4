using System;
using System.IO;
using System.Reflection;
using Weather;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceDayPartTests : SaveFolderTest
	{
		// A race after a landing that stored the evening (KCL, the race played from it by typed lines): the race's weather
		// controller applies it and its handler tells the race's day part dependents: the evening's sky shows, the day's hides.
		[Fact]
		public void TheRacesDayPartShowsItsDependentsOfThatDayPartOnly()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				MasterMenuInternal.MasterMenuController controller = EffectLevelTests.BootInLanding(typed, slot =>
				{
					slot.persistentBiomeData.kc.landing.sceneState = DALRITRO.Landings.KCL_SceneState.Usual;
					slot.weatherSessionStorage.lastDaypart = DayPart.Evening;
					slot.weatherSessionStorage.lastWeatherTypes = new[] { WeatherType.Cloudy };
				}, BiomeName.KeleCity);
				EffectLevelTests.PlayToRace(typed, controller, SceneName.KCL, SceneName.KCR);
				DayPartDependentObject[] dependents = BaseRaceManager.I.GetComponentsInChildren<DayPartDependentObject>(true);
				Assert.Equal(new[] { "DaySky", "EveningSky" }, System.Array.ConvertAll(dependents, dependent => dependent.name));
				Assert.False(dependents[0].gameObject.activeSelf);
				Assert.True(dependents[1].gameObject.activeSelf);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}

	/// <summary>A scene's WeatherController with one weighted config (Cloudy at Evening) and the slot's weather storage.</summary>
	[Collection("Engine")]
	public class WeatherTests : SaveFolderTest, IDisposable
	{
		private const float kDeltaTime = 1f / 60f;

		private readonly System.Collections.Generic.IList<string> buildScenes = EngineLoop.BuildSceneNames;

		// The scene is a landing (NFL), as SceneLoadManager reads the active scene's name.
		public WeatherTests()
		{
			EngineLoop.BuildSceneNames = new System.Collections.Generic.List<string> { "NFL" };
			UnityEngine.SceneManagement.SceneManager.LoadScene("NFL");
			EngineLoop.Step(kDeltaTime);
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
		}

		public new void Dispose()
		{
			base.Dispose();
			EngineLoop.BuildSceneNames = this.buildScenes;
		}

		[Fact]
		public void StartModeChoosesBetweenStoredAndRandomWeatherAndStoresTheChoice()
		{
			WeatherStorage storage = SaveManager.I.activeSlot.weatherSessionStorage;

			// Nothing stored: AutoStoredOrRandom picks the only config, begins Cloudy, sets Evening and stores both.
			(WeatherController first, BaseDayPartHandler firstDayPart) = StartScene(StartMode.AutoStoredOrRandom);
			Assert.Equal(WeatherType.Cloudy, first.firstWeather.type);
			Assert.True(first.Get(WeatherType.Cloudy).state);
			Assert.Equal(DayPart.Evening, firstDayPart.currentDayPart);
			Assert.Equal(new[] { WeatherType.Cloudy }, storage.lastWeatherTypes);
			Assert.Equal(DayPart.Evening, storage.lastDaypart);

			// Something stored: the stored day part is applied and the stored weathers begun, nothing re-picked.
			storage.lastDaypart = DayPart.Day;
			(WeatherController second, BaseDayPartHandler secondDayPart) = StartScene(StartMode.AutoStoredOrRandom);
			Assert.Equal(DayPart.Day, secondDayPart.currentDayPart);
			Assert.Equal(WeatherType.Cloudy, second.firstWeather.type);
			Assert.Equal(DayPart.Day, storage.lastDaypart);

			// A landing reached from a race starts fresh, picking anew and overwriting the stored day part.
			SetField(SceneLoadManager.I, "_previousSceneName", SceneName.NFR);
			(WeatherController third, BaseDayPartHandler thirdDayPart) = StartScene(StartMode.Landing);
			Assert.Equal(DayPart.Evening, thirdDayPart.currentDayPart);
			Assert.Equal(DayPart.Evening, storage.lastDaypart);
			Assert.Equal(WeatherType.Cloudy, third.firstWeather.type);

			// Manual begins nothing.
			storage.lastWeatherTypes = new WeatherType[0];
			(WeatherController manual, _) = StartScene(StartMode.Manual);
			Assert.Null(manual.firstWeather);
			Assert.Empty(storage.lastWeatherTypes);
		}

		// The rain a race begins (as the rainy power-up does through the controller) plays its drops, fading their emission in,
		// flashes its lightning and tells its listeners; ended, it tells them, fades the drops out and stops emitting.
		[Fact]
		public void BegunRainFadesInWithLightningAndEndedRainFadesOut()
		{
			GameObject rainObject = EngineLoop.CreatePrefab("Rain");
			Rain rainPrefab = rainObject.AddComponent<Rain>();
			ParticleSystem drops = new GameObject("Drops").AddComponent<ParticleSystem>();
			drops.transform.SetParent(rainObject.transform, false);
			SetField(rainPrefab, "_particles", drops);
			GameObject pin = new GameObject("Pin");
			pin.transform.SetParent(rainObject.transform, false);
			SetField(rainPrefab, "_particlesPin", pin.AddComponent<WunderCameraExtra.WunderCameraAnchorPin>());
			GameObject flashObject = new GameObject("Flash");
			flashObject.transform.SetParent(rainObject.transform, false);
			SetField(rainPrefab, "_flash", flashObject);
			SetField(rainPrefab, "_preset", ScriptableObject.CreateInstance<RainWeatherPreset>());
			WeatherConfig config = new WeatherConfig();
			SetField(config, "_prefabs", new BaseWeather[] { rainPrefab });
			WeatherConfigList configs = new WeatherConfigList();
			SetField(configs, "_list", new[] { config });
			WeatherContainer container = ScriptableObject.CreateInstance<WeatherContainer>();
			SetField(container, "_configs", configs);

			// The race's camera rig (the drops are pinned to it) and its weather controller, starting with no weather.
			GameObject cameraObject = new GameObject("WunderCamera");
			cameraObject.SetActive(false);
			GameObject slave = new GameObject("Slave");
			slave.transform.SetParent(cameraObject.transform, false);
			slave.AddComponent<Camera>().orthographic = true;
			slave.AddComponent<WunderCameraSlave>();
			slave.AddComponent<WunderCameraAnchors>();
			WunderCamera camera = cameraObject.AddComponent<WunderCamera>();
			SetField(camera, "_lateEffectors", new WunderCamera.EffectorList());
			SetField(camera, "_lateSubordinates", new WunderCamera.SubordinateList());
			cameraObject.SetActive(true);
			GameObject go = new GameObject("Weather");
			go.SetActive(false);
			WeatherController controller = go.AddComponent<WeatherController>();
			SetField(controller, "_camera", camera);
			SetField(controller, "_container", container);
			SetField(controller, "_root", go.transform);
			SetField(controller, "_startMode", (StartModeStableEnum)StartMode.Manual);
			go.SetActive(true);
			EngineLoop.Step(kDeltaTime);
			Rain rain = (Rain)controller.Get(WeatherType.Rain);
			ParticleSystem particles = rain.GetComponentInChildren<ParticleSystem>();
			GameObject flash = rain.transform.Find("Flash").gameObject;
			System.Collections.Generic.List<bool> changes = new System.Collections.Generic.List<bool>();
			rain.onStateChange += changes.Add;
			Assert.False(rain.state || particles.isPlaying);

			Assert.True(controller.Begin(WeatherType.Rain));
			Assert.False(controller.Begin(WeatherType.Rain));
			Assert.True(particles.isEmitting);
			Assert.Equal(0f, particles.emission.rateOverTime.constant);
			Assert.True(EngineLoop.RunUntil(() => flash.activeSelf, kDeltaTime, 60));
			Assert.True(EngineLoop.RunUntil(() => !flash.activeSelf, kDeltaTime, 12));
			EngineLoop.Run(120, kDeltaTime);
			Assert.Equal(10f, particles.emission.rateOverTime.constant);

			Assert.True(controller.End(WeatherType.Rain));
			Assert.False(rain.state);
			EngineLoop.Run(60, kDeltaTime);
			Assert.True(particles.isEmitting);
			Assert.InRange(particles.emission.rateOverTime.constant, 0.1f, 9.9f);
			EngineLoop.Run(70, kDeltaTime);
			Assert.Equal(0f, particles.emission.rateOverTime.constant);
			Assert.False(particles.isEmitting);
			Assert.Equal(new[] { true, false }, changes);
		}

		/// <summary>A fresh scene object holding the controller, a day part handler and a Cloudy prefab under one config; Awake then one frame for Start.</summary>
		private static (WeatherController, BaseDayPartHandler) StartScene(StartMode mode)
		{
			WeatherController old = WeatherController.I;
			if (old != null)
			{
				Object.Destroy(old.gameObject);
				EngineLoop.Step(kDeltaTime);
			}

			Cloudy cloudy = EngineLoop.CreatePrefab("Cloudy").AddComponent<Cloudy>();
			SetField(cloudy, "_layers", new Weather.CloudyInternal.CloudLayer[0]);

			DayPartConfigList dayParts = new DayPartConfigList();
			SetField(dayParts.list[0], "_dayPart", (DayPartStableEnum)DayPart.Evening);
			WeatherConfig config = new WeatherConfig();
			SetField(config, "_prefabs", new BaseWeather[] { cloudy });
			SetField(config, "_dayPartConfigs", dayParts);
			WeatherConfigList configs = new WeatherConfigList();
			SetField(configs, "_list", new[] { config });
			WeatherContainer container = ScriptableObject.CreateInstance<WeatherContainer>();
			SetField(container, "_configs", configs);

			GameObject go = new GameObject("Weather");
			go.SetActive(false);
			BaseDayPartHandler dayPart = go.AddComponent<BaseDayPartHandler>();
			WeatherController controller = go.AddComponent<WeatherController>();
			SetField(controller, "_container", container);
			SetField(controller, "_root", go.transform);
			SetField(controller, "_dayPartHandler", dayPart);
			SetField(controller, "_startMode", (StartModeStableEnum)mode);
			go.SetActive(true);
			EngineLoop.Step(kDeltaTime);
			return (controller, dayPart);
		}

		private static void SetField(object owner, string name, object value)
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
			throw new MissingFieldException(name);
		}
	}
}
