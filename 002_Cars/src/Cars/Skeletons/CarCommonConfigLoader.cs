/*
 * Loads CarCommonConfig assets by name from a Resources folder and caches them per name. Later
 * calls with the same name return the cached object, and each caller shares that same instance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cars.Skeletons {
    public class CarCommonConfigLoader : Singleton<CarCommonConfigLoader> {
        private const string SCRIPTABLE_CONFIGS_PATH = "Cars/SkeletonsConfigs/";

        private Dictionary<string, CarCommonConfig> loadedConfigs = new Dictionary<string, CarCommonConfig>();

        public CarCommonConfig GetConfig(string configName) {
            CarCommonConfig res;
            if(!loadedConfigs.TryGetValue(configName, out res)) {
                res = LoadConfig(configName);
                // A failed load stores null, so a missing asset warns only once and every later
                // call gets null.
                loadedConfigs[configName] = res;
            }
            return res;
        }

        private CarCommonConfig LoadConfig(string configName) {
            string path = SCRIPTABLE_CONFIGS_PATH + configName;
            var configAsset = Resources.Load<CarCommonConfigScriptableObject>(path);
            if(configAsset == null) {
                Debug.LogWarning("Couldn't find " + SCRIPTABLE_CONFIGS_PATH + configName + " skeleton config scriptable object!");
                return null;
            }
            // Returns the asset's config object itself, so changes to it affect every caller of
            // GetConfig.
            return configAsset.commonConfig;
        }
    }
}
