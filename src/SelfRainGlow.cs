/*
 * A rain glow that drives itself. On Start it reads the current rain state, turns itself on, and
 * then follows the rain weather's state changes until destroyed.
 */
using UnityEngine;
using DALRITRO.Utilities;
using Weather;

public class SelfRainGlow : BaseRainGlow
{
  private void Start()
  {
    Init();
    Subscribe();
  }

  private void OnDestroy()
  {
    Unsubscribe();
  }

  public override void Init()
  {
    base.Init();
    
    var rain = UnitySemiSingleton<BaseRaceManager>.I.weatherController.Get(WeatherType.Rain) as Rain;

    // False when the weather controller has no Rain, so the glow starts hidden.
    _rainState = rain && rain.state;

    state = true;
  }

  private void Subscribe()
  {
    var rain = UnitySemiSingleton<BaseRaceManager>.I.weatherController.Get(WeatherType.Rain) as Rain;

    if(rain)
      rain.onStateChange += SetRainState;
  }

  private void Unsubscribe()
  {
    // Skips the lookup once the race manager is destroyed.
    if(!UnityAutoSingleton<BaseRaceManager, UnityAutoSingleton.MortalAspect>.isDestroyed)
    {
      var rain = UnitySemiSingleton<BaseRaceManager>.I.weatherController.Get(WeatherType.Rain) as Rain;

      if(rain)
        rain.onStateChange -= SetRainState;
    }
  }
}
