/*
 * Makes the shop sign and the callboard lamp blink together, then waits a fresh random delay
 * (12–25 s by default) before the next blink.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
  public class NFL_LightManager : MonoBehaviour
  {
    [SerializeField] FloatRange _blinkDelayRange = new FloatRange(12f, 25f);
    [SerializeField] NFL_ShopMainSign _shopSign;
    [SerializeField] NFL_CallboardLamp _callboardLamp;

    float _timer;
    float _stopTime;

    void Start()
    {
      ResetTimer();
    }

    void Update()
    {
      _timer += Time.deltaTime;
      // Any overshoot past the stop time is dropped, because ResetTimer sets the timer back to
      // zero.
      if (_timer > _stopTime) OnTimerExpired();
    }

    void OnTimerExpired()
    {
      _shopSign.Blink();
      _callboardLamp.Blink();
      ResetTimer();
    }

    void ResetTimer()
    {
      _timer = 0;
      _stopTime = _blinkDelayRange.Random();
    }
  }
}
