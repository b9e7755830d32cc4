/*
 * Keeps tornado configs out of the random weather pick while the landing scene is in its Arrival
 * state. Otherwise it uses the plain weighted pick over all configs.
 */
using DALRITRO.Utilities;
using DALRITRO.Landings;

namespace Weather
{
    public class STL_WeatherController : WeatherController
    {
        protected override WeatherConfig GetConfig()
        {
            var configs = _container.configs.list;
            
            // During Arrival, configs are weighted by FilterProbabilityWithoutTornado instead of
            // by their own probability.
            var result = IsArrival() ? 
                RandomUtility.GetItemByProbabilities(configs, FilterProbabilityWithoutTornado) : 
                RandomUtility.GetItemByProbabilities(configs);
            
            return result;
        }

        private static bool IsArrival()
        {
            var sceneState = SaveManager.I.activeSlot.persistentBiomeData.st.landing.sceneState;

            return sceneState.value == STL_SceneState.Arrival;
        }

        /// <summary>
        /// Gives weight 0 to any config that contains a Tornado prefab, and the config's own
        /// probability otherwise. That probability is itself 0 for configs with a manual prefab.
        /// </summary>
        private static float FilterProbabilityWithoutTornado(WeatherConfig config)
        {
            var prefabs = config.prefabs;
            
            for(int i = 0, n = prefabs.Length; i < n; i++)
            {
                if(prefabs[i].type == WeatherType.Tornado)
                    return 0.0f;
            }
            
            return config.probability;
        }
    }
}
