/*
 * Base for components that react to day-part changes. In Awake it takes the WeatherController from
 * UnitySemiSingleton and, when the controller has a day-part handler, subscribes OnDayPartChanged
 * to it. It unsubscribes in OnDestroy. Only changes raised after Awake reach the subclass, because
 * the current day part is not replayed.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace Weather
{
    public abstract class BaseDayPartDependent : MonoBehaviour
    {
        #region FIELDS

        protected WeatherController _controller;

        #endregion

        #region UNITY EVENTS

        protected virtual void Awake()
        {
            CaptureWeatherController();
            Subscribe();
        }

        protected virtual void OnDestroy()
        {
            Unsubscribe();
        }

        private void CaptureWeatherController()
        {
            _controller = UnitySemiSingleton<WeatherController>.I;
        }

        private void Subscribe()
        {
            var handler = _controller.dayPartHandler;

            // The controller's handler is optional; without one no events ever arrive.
            if(handler)
            {
                handler.onDayPartChanged += OnDayPartChanged;
            }
        }

        private void Unsubscribe()
        {
            var handler = _controller.dayPartHandler;

            if(handler)
            {
                handler.onDayPartChanged -= OnDayPartChanged;
            }
        }

        protected abstract void OnDayPartChanged(DayPart dayPart);

        #endregion
    }
}
