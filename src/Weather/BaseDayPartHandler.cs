using System;
using UnityEngine;

namespace Weather
{
	/// <summary>
	/// Holds the scene's current day part; the WeatherController sets it, and day part dependents
	/// are told through onDayPartChanged.
	/// </summary>
	public class BaseDayPartHandler : MonoBehaviour
	{
		public event Action<DayPart> onDayPartChanged;

		protected DayPart _currentDayPart;

		public DayPart currentDayPart
		{
			get { return _currentDayPart; }
		}

		public virtual void OnDayPartChange(DayPart dayPart)
		{
			_currentDayPart = dayPart;

			if (null != onDayPartChanged)
			{
				onDayPartChanged(dayPart);
			}
		}
	}
}
