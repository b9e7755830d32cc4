/*
 * Sets up the scene. It marks the wf challenge Finished in the active save slot, then starts input
 * zones and weather, then the car, the polar bear and Chu. Chu is handed the bear so it can time
 * its crossing from the bear's position.
 */
using DALRITRO.Utilities;

using Race;
using Weather;

public class WFE_Manager : BaseSceneManager<WFE_Manager>
{
	[UnityEngine.SerializeField]
	private WFE_CarManager _carManager = default;
	[UnityEngine.SerializeField]
	private WFE_PolarBear _polar = default;
	[UnityEngine.SerializeField]
	private WFE_Chu _chu = default;
	[UnityEngine.SerializeField]
	private WeatherController _weather = default;

	protected override void StartInternal()
	{
		InitState();
		InitInput();
		InitWeather();

		_carManager.Init();
		_polar.Init();
		_chu.Init(_polar);
	}

	private void InitState()
	{
		SaveManager.I.activeSlot.persistentBiomeData.wf.challenge.state = WFE_Helper.State.Finished;
	}

	private void InitInput()
	{
		_zoneManager.Init();
	}

	private void InitWeather()
	{
		WeatherType[] types = SaveManager.I.activeSlot.weatherSessionStorage.lastWeatherTypes;

		// With no saved weather, a null or empty array, the weather starts as Cloudy.
		if(null == types || 0 == types.Length)
		{
			_weather.Begin(WeatherType.Cloudy);
			return;
		}

		_weather.Begin(types);
	}
}
