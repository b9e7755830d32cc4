/*
 * Keeps its GameObject active only while the current day part equals the configured one.
 */
using UnityEngine.Serialization;
using UnityEngine;
using AYellowpaper;

namespace Weather
{
    public class DayPartDependentObject : BaseDayPartDependent
    {
        #region FIELDS

        [SerializeField] private DayPartStableEnum _dayPart = DayPart.Default;

        #endregion
        #region METHODS

        protected override void OnDayPartChanged(DayPart dayPart)
        {
            bool applied = dayPart == _dayPart;
            // The subscription lasts until OnDestroy, so a deactivated object still receives later
            // changes and can switch itself back on.
            gameObject.SetActive(applied);
        }

        #endregion
    }
}
