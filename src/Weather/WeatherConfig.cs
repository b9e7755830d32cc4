/*
 * A weighted weather option: a set of weather prefabs that begin together, plus its own day-part
 * options. The config is picked as a whole, so generatable is null and callers read prefabs
 * instead.
 */
using UnityEngine;

namespace Weather
{
    [System.Serializable]
    public class WeatherConfig : BaseGeneratableConfig<BaseWeather>
    {
        #region CONSTANTS

        /// <summary>
        /// Equals the serialized field's name, for code that looks the prefab array up by property
        /// name.
        /// </summary>
        public const string kPrefabsPropName = "_prefabs";

        #endregion

        #region FIELDS

        [SerializeField, NormalizedRange] 
        private float _probability = 1.0f;

        [SerializeField] 
        private DayPartConfigList _dayPartConfigs = new DayPartConfigList();

        [SerializeField] 
        private BaseWeather[] _prefabs;
        #endregion

        #region PROPERTIES

        public DayPartConfigList dayPartConfigs => _dayPartConfigs;
        public BaseWeather[] prefabs => _prefabs;
        
        public override BaseWeather generatable => null;
        public override float probability
        {
            get
            {
                // A config holding any manual prefab reports weight 0, which keeps it out of
                // weighted picks. For example, _probability 0.5 with one isManual prefab gives 0.
                bool isManualWeatherConfig = false;
                foreach (var prefab in _prefabs)
                {
                    if (prefab.isManual)
                    {
                        isManualWeatherConfig = true;
                        break;
                    }
                }

                if (!isManualWeatherConfig)
                    return _probability;
                
                return 0f;
            }
        }

        #endregion
    }
}
