using System;
using System.IO;
using Race;
using Weather;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>The white forest's closing scene (WFE): the challenge finished, the player's car, the weather of the race.</summary>
	[Collection("Engine")]
	public class EventSnowTests : SaveFolderTest
	{
		// WFE loaded from the booted start with the Ghost chosen and Cloudy the race's last weather: starting, the scene
		// stores the challenge Finished, puts a copy of the Ghost's prefab (of the two the scene holds) under the cars'
		// parent, and begins the stored weather.
		[Fact]
		public void StartingTheSceneFinishesTheChallengeAndShowsTheChosenCarInTheLastWeather()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			// The scene file's values: its two car prefabs and a weather controller left to the scene (Manual).
			UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = (scene, mode) =>
			{
				WFE_Manager loaded = WFE_Manager.I;
				WFE_Car[] prefabs = (WFE_Car[])EventScenes.Get(EventScenes.Get(loaded, "_carManager"), "_prefabs");
				EventScenes.Set(prefabs[0], "_carName", (CarNameStableEnum)CarName.Handicraft);
				EventScenes.Set(prefabs[1], "_carName", (CarNameStableEnum)CarName.Ghost);
				EventScenes.Set(EventScenes.Get(loaded, "_weather"), "_startMode", (StartModeStableEnum)StartMode.Manual);
			};
			try
			{
				EventScenes.Boot();
				SaveSlot slot = SaveManager.I.activeSlot;
				slot.carName = CarName.Ghost;
				slot.weatherSessionStorage.lastWeatherTypes = new[] { WeatherType.Cloudy };
				Assert.NotEqual(WFE_Helper.State.Finished, slot.persistentBiomeData.wf.challenge.state);
				SceneManager.sceneLoaded += onLoaded;
				SceneLoadManager.I.LoadScene(SceneName.WFE);
				Assert.True(EngineLoop.RunUntil(() => WFE_Manager.I != null, 1f / 60f, 10));
				SceneManager.sceneLoaded -= onLoaded;
				EventScenes.Frames(2);
				WFE_Manager manager = WFE_Manager.I;

				Assert.Equal(WFE_Helper.State.Finished, slot.persistentBiomeData.wf.challenge.state);
				Transform parent = (Transform)EventScenes.Get(EventScenes.Get(manager, "_carManager"), "_parent");
				WFE_Car[] cars = parent.GetComponentsInChildren<WFE_Car>();
				Assert.Single(cars);
				Assert.Equal(CarName.Ghost, cars[0].carName);
				WeatherController weather = (WeatherController)EventScenes.Get(manager, "_weather");
				Assert.Equal(WeatherType.Cloudy, weather.firstWeather.type);
			}
			finally
			{
				SceneManager.sceneLoaded -= onLoaded;
				Console.SetIn(stdin);
			}
		}
	}
}
