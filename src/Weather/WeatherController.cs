/*
 * Central weather runtime. On Awake it instantiates one weather per WeatherType found in the
 * container's configs and initializes each one with itself and an Exposed callback object. On
 * Start it runs the configured start mode: it either restores the weathers and day part stored in
 * the active save slot, or picks a weighted random config, begins its weathers and picks one of
 * its day parts. Begin and End go through the weather instance and, only on success, raise
 * onBegin/onEnd and notify the optional weather handler. Weathers report their own start and stop
 * through Exposed, which maintains the ongoing set.
 */
using System.Collections.Generic;
using UnityEngine;

using DALRITRO.Utilities;

namespace Weather
{
    public class WeatherController : UnitySemiSingleton<WeatherController>
    {
        #region CONSTANTS

        /// <summary>
        /// Stored when no config is picked, so the saved list becomes empty rather than keeping the
        /// previous one.
        /// </summary>
        private static readonly WeatherType[] kEmptyWeathers = new WeatherType[0];

        #endregion

        #region TYPES

        /// <summary>
        /// Handed to each weather in Init so it can add itself to, or remove itself from, the
        /// controller's private ongoing set. The HashSet ignores duplicate adds and removals of
        /// absent weathers.
        /// </summary>
        public class Exposed
        {
            #region FIELDS

            private WeatherController _owner;

            #endregion

            #region CONSTRUCTORS

            public Exposed(WeatherController owner)
            {
                _owner = owner;
            }

            #endregion

            #region METHODS

            public void OnWeatherBegin(BaseWeather weather)
            {
                _owner._ongoing.Add(weather);
            }
            
            public void OnWeatherEnd(BaseWeather weather)
            {
                _owner._ongoing.Remove(weather);
            }

            #endregion
        }

        /// <summary>
        /// Registry of horizontal occluding ranges. Each range is stored under the id that AddRange
        /// returns and is removed by that id.
        /// </summary>
        public class RainGlowOcclusion
        {
            #region CONSTANTS

            private const int kRangesInitialCapacity = 16;

            #endregion

            #region TYPES

            private struct Range
            {
                public float minX;
                public float maxX;
                public float y;

                /// <summary>
                /// A point counts as occluded when it is at or below y and within minX..maxX
                /// inclusive. With minX 0, maxX 10 and y 5, the point (3,2) is occluded, while
                /// (3,6) and (11,2) are not.
                /// </summary>
                public bool IsOccluded(Vector2 point)
                {
                    return point.y <= y && point.x <= maxX && point.x >= minX;
                }
            }

            #endregion

            #region FIELDS

            private Dictionary<int, Range>.ValueCollection _rangeValues;
            private Dictionary<int, Range> _ranges = new Dictionary<int, Range>(kRangesInitialCapacity);
            /// <summary>
            /// Starts at -1 so the first id is 0. Ids only increase and are not reused after
            /// removal.
            /// </summary>
            private int _lastId = -1;

            #endregion

            #region CONSTRUCTORS

            public RainGlowOcclusion()
            {
                // IsOccluded enumerates this cached values collection, which every add and remove
                // refreshes.
                _rangeValues = _ranges.Values;
            }

            #endregion

            #region METHODS

            public int AddRange(FloatRange rangeX, float y)
            {
                var range = new Range { minX = rangeX.min, maxX = rangeX.max, y = y };

                _ranges.Add(++_lastId, range);
                _rangeValues = _ranges.Values;

                return _lastId;
            }

            public int AddRange(float minX, float maxX, float y)
            {
                var range = new Range { minX = minX, maxX = maxX, y = y };

                _ranges.Add(++_lastId, range);
                _rangeValues = _ranges.Values;

                return _lastId;
            }

            /// <summary>
            /// Dictionary.Remove ignores unknown or already removed ids.
            /// </summary>
            public void RemoveRange(int id)
            {
                _ranges.Remove(id);
                _rangeValues = _ranges.Values;
            }

            /// <summary>
            /// Returns true as soon as any range covers the point, and false when there are no
            /// ranges.
            /// </summary>
            public bool IsOccluded(Vector2 point)
            {
                foreach(var range in _rangeValues)
                {
                    if(range.IsOccluded(point))
                    {
                        return true;
                    }
                }

                return false;
            }

            #endregion
        }

        #endregion
        
        #region EVENTS

        /// <summary>
        /// Raised only when the weather's own Begin or End reports success.
        /// </summary>
        public event System.Action<WeatherType> onBegin;
        public event System.Action<WeatherType> onEnd;

        #endregion

        #region FIELDS

        [SerializeField] protected WunderCamera _camera;
        [SerializeField] protected WeatherContainer _container;
        [SerializeField] protected Transform _root;

        [SerializeField, Optional]
        protected BaseWeatherHandler _weatherHandler;
        [SerializeField, Optional]
        protected BaseDayPartHandler _dayPartHandler;

        [SerializeField]
        protected StartModeStableEnum _startMode = StartMode.AutoStoredOrRandom;

        private Exposed _exposed;
        
        /// <summary>
        /// Holds at most one instance per weather type, filled by LoadWeathers.
        /// </summary>
        private Dictionary<WeatherType, BaseWeather> _available = new Dictionary<WeatherType, BaseWeather>(Comparers.WeatherTypeComparer);
        /// <summary>
        /// Only Exposed adds to or removes from this set.
        /// </summary>
        private HashSet<BaseWeather> _ongoing = new HashSet<BaseWeather>();

        private RainGlowOcclusion _rainGlowOcclusion = new RainGlowOcclusion();

        #endregion

        #region PROPERTIES

        public RainGlowOcclusion rainGlowOcclusion => _rainGlowOcclusion;

        public BaseDayPartHandler dayPartHandler => _dayPartHandler;

        public WunderCamera camera => _camera;
        
        /// <summary>
        /// Returns whichever ongoing weather the HashSet enumerates first, which is not a defined
        /// order, or null when none is running.
        /// </summary>
        public BaseWeather firstWeather
        {
            get
            {
                if(_ongoing.Count > 0)
                {
                    foreach(var weather in _ongoing)
                    {
                        return weather;
                    }
                }

                return null;
            }
        }
        
        #endregion
        
        #region PROPERTIES (INTERNAL)

        /// <summary>
        /// True when at least one config has a positive weight; configs with a manual prefab count
        /// as 0.
        /// </summary>
        private bool canGenerate
        {
            get
            {
                var configs = _container.configs.list;

                int i = 0;
                int n = configs.Length;
                
                for(; i < n; i++)
                {
                    if(configs[i].probability > 0f)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion
        
        #region CONSTRUCTORS

        protected WeatherController()
        {
            // Created once here, so every weather receives the same Exposed instance in
            // InitWeathers.
            _exposed = new Exposed(this);
        }

        protected override void Awake()
        {
            base.Awake();

            // Instances must exist before InitWeathers can initialize them. Both steps finish
            // before Start, so Run finds every loaded type.
            LoadWeathers();
            InitWeathers();
        }

        private void Start()
        {
            // Unity runs every scene object's Awake before any Start. So components such as
            // BaseDayPartDependent, which subscribe in Awake, see the day part applied here.
            Run(_startMode);
        }

        protected override void OnDestroyInternal()
        {
            base.OnDestroyInternal();

            ClearWeathers();
        }

        #endregion

        #region METHODS

        public BaseWeather Get(WeatherType type)
        {
            BaseWeather weather;
            // Returns null for a type that no config listed; Begin and End check for this.
            _available.TryGetValue(type, out weather);
            return weather;
        }

        public void BeginRandomWeathersAndDayPart()
        {
            WeatherType[] weathers = kEmptyWeathers;

            var config = GetConfig();

            if(config)
            {
                // Only the prefabs' types are used. Each type is begun on its loaded instance and
                // is stored even if its Begin returned false.
                var prefabs = GetWeathers(config);
                int n = prefabs.Length;

                weathers = new WeatherType[n];

                for(int i = 0; i < n; i++)
                {
                    var type = prefabs[i].type;
                    
                    Begin(type);

                    weathers[i] = type;
                }

                // The weathers begin before the day part is chosen from the same config's options.
                ApplyRandomDayPart(config.dayPartConfigs);
            }

            // Runs whether or not a config was picked, overwriting the previously stored weathers.
            StoreWeathers(weathers);
        }

        public bool Begin(WeatherType type)
        {
            BaseWeather weather = Get(type);

            if(weather && weather.Begin())
            {
                DelegateUtility.InvokeSafe(onBegin, type);

                if(_weatherHandler)
                {
                    _weatherHandler.OnWeatherBegin(weather);
                }

                return true;
            }

            return false;
        }

        public bool Begin(WeatherType[] types)
        {
            bool result = true;

            foreach(var type in types)
            {
                // & does not short-circuit, so every type is begun even after a failure. The
                // result is true only if all of them succeeded, and true for an empty array.
                result &= Begin(type);
            }

            return result;
        }

        public bool End(WeatherType type)
        {
            BaseWeather weather = Get(type);

            if(weather && weather.End())
            {
                DelegateUtility.InvokeSafe(onEnd, type);

                if(_weatherHandler)
                {
                    _weatherHandler.OnWeatherEnd(weather);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Overridable weighted pick over all configs; a subclass may change the weights.
        /// </summary>
        protected virtual WeatherConfig GetConfig()
        {
            return RandomUtility.GetItemByProbabilities(_container.configs.list);
        }

        /// <summary>
        /// Overridable choice of which prefabs of the picked config are begun.
        /// </summary>
        protected virtual BaseWeather[] GetWeathers(WeatherConfig config)
        {
            return config.prefabs;
        }

        private void ApplyRandomDayPart(DayPartConfigList configs)
        {
            var config = RandomUtility.GetItemByProbabilities(configs.list);

            if(config)
            {
                // The picked day part is stored even when no handler is assigned, so a later
                // restore still has it.
                DayPart dayPart = config.generatable.value;

                if(_dayPartHandler)
                {
                    _dayPartHandler.OnDayPartChange(dayPart);
                }

                StoreDayPart(dayPart);
            }
        }

        private void Run(StartMode mode)
        {
            // Race and Landing resolve to another mode. Coming from a Race scene forces a fresh
            // random pick; any other previous scene restores the stored weather or falls back to
            // random. Any other mode value does nothing.
            switch(mode)
            {
                default:
                break;

                case StartMode.Race:
                {
                    var previous = SceneLoadManager.I.previousSceneType;

                    if(previous == SceneType.Race)
                    {
                        Run(StartMode.AutoRandom);
                    }
                    else
                    {
                        Run(StartMode.AutoStoredOrRandom);
                    }
                }
                break;
                
                case StartMode.Landing:
                {
                    var previous = SceneLoadManager.I.previousSceneType;

                    if(previous == SceneType.Race)
                    {
                        Run(StartMode.AutoRandom);
                    }
                    else
                    {
                        Run(StartMode.AutoStoredOrRandom);
                    }
                }
                break;

                case StartMode.AutoRandom:
                {
                    BeginRandomWeathersAndDayPart();
                }
                break;

                case StartMode.AutoStored:
                {
                    // Applies the stored day part but begins nothing if no weathers were stored.
                    RestoreDayPartAndWeathers();
                }
                break;

                case StartMode.AutoStoredOrRandom:
                {
                    if(!RestoreDayPartAndWeathers())
                    {
                        BeginRandomWeathersAndDayPart();
                    }
                }
                break;
            }
        }

        private void StoreWeathers(WeatherType[] weathers)
        {
            SaveManager.I.activeSlot.weatherSessionStorage.lastWeatherTypes = weathers;
        }

        private void StoreDayPart(DayPart dayPart)
        {
            SaveManager.I.activeSlot.weatherSessionStorage.lastDaypart      = dayPart;
        }

        private bool RestoreDayPartAndWeathers()
        {
            // The day part is restored unconditionally, but only the weather result is returned.
            // With no stored weathers, AutoStoredOrRandom therefore applies the stored day part
            // and then, if a config is picked, a random day part over it.
            RestoreDayPart();
            return RestoreWeathers();
        }

        private bool RestoreWeathers()
        {
            var weathers = SaveManager.I.activeSlot.weatherSessionStorage.lastWeatherTypes;

            // Reports success once stored types exist, even if some of them fail to begin.
            if(!weathers.IsNullOrEmpty())
            {
                Begin(weathers);

                return true;
            }

            return false;
        }

        private void RestoreDayPart()
        {
            var dayPart = SaveManager.I.activeSlot.weatherSessionStorage.lastDaypart;
            
            if(_dayPartHandler)
            {
                _dayPartHandler.OnDayPartChange(dayPart);
            }
        }

        private void InitWeathers()
        {
            foreach(var weather in _available.Values)
            {
                weather.Init(this, _exposed);
            }
        }

        private void ClearWeathers()
        {
            foreach(var weather in _available.Values)
            {
                weather.Clear();
            }
        }

        private void LoadWeathers()
        {
            var typeConfigs = _container.configs.list;

            int i, n;
            
            for(i = 0, n = typeConfigs.Length; i < n; i++)
            {
                // The first prefab seen for a type wins. For example, configs [Rain, Snow] and
                // [Rain, Windy] yield three instances, with Rain taken from the first config.
                foreach(var prefab in typeConfigs[i].prefabs)
                {
                    WeatherType type = prefab.type;

                    if(_available.ContainsKey(type))
                    {
                        continue;
                    }

                    var instance = InstantiateWeather(prefab);
                    _available[type] = instance;
                }
            }
        }

        private BaseWeather InstantiateWeather(BaseWeather prefab)
        {
            // Instances are parented under _root.
            return GameObject.Instantiate(prefab, _root);
        }

        #endregion
    }
}
