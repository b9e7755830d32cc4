/*
 * A ScriptableObject asset holding the weather config list that the controller loads and picks
 * from.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

namespace Weather
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Weather/WeatherContainer")]
    public class WeatherContainer : ScriptableObject
    {
        #region CONSTANTS

        /// <summary>
        /// Rain is the only type in the mandatory set.
        /// </summary>
        private static readonly HashSet<System.Type> kMandatoryInternal = new HashSet<System.Type>()
        {
            typeof(Rain),
        };

        #endregion

        #region FIELDS

        [SerializeField] private WeatherConfigList _configs;

        #endregion

        #region PROPERTIES

        public WeatherConfigList configs => _configs;

        /// <summary>
        /// Returns a new copy on every read, so callers can change the set without altering
        /// kMandatoryInternal.
        /// </summary>
        public static HashSet<System.Type> kMandatory => new HashSet<System.Type>(kMandatoryInternal);

        #endregion
    }
}
