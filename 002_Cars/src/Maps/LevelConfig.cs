using System;
using UnityEngine;
using Maps.Schemes;

namespace Maps {
    /// <summary>
    /// One level of the grid. Its prefab holds the level's schemes and its LevelConfigBehaviour,
    /// whose values SpawnLevel copies in here.
    /// </summary>
    [Serializable]
    public class LevelConfig {
        public int levelNo;
        public GameObject prefab;
        public bool showAdLevel = false;
        public bool showsHealthBar = true;

        [Header("Set from the prefab's LevelConfigBehaviour")]
        public WeatherManager.WeatherType weatherType;
        public bool timePassedToDie = false;
        public int secondsLimit = 0;
        public int secondsPassedForTwoStars = 0;
        public int secondsPassedForThreeStars = 0;
        public float startingDamages = 0.0f;
        public bool scratchToDie = false;

        public bool hasLimitedTime {
            get { return timePassedToDie; }
        }

        /// <summary>
        /// A level without its own star times gives the stars by its time limit.
        /// </summary>
        public int calculatedSecondsPassedForTwoStars {
            get { return secondsPassedForTwoStars > 0 ? secondsPassedForTwoStars : secondsLimit; }
        }

        public int calculatedSecondsPassedForThreeStars {
            get { return secondsPassedForThreeStars > 0 ? secondsPassedForThreeStars : secondsLimit; }
        }

        /// <summary>
        /// An instance of the prefab with every scheme replaced by what it stands for, set on the
        /// ground, and its static tiles combined. Null when the level has no prefab.
        /// </summary>
        public GameObject SpawnLevel() {
            if (prefab == null) {
                return null;
            }
            GameObject levelGO = GameObject.Instantiate(prefab);

            foreach (Scheme scheme in levelGO.GetComponentsInChildren<Scheme>()) {
                GameObject instance = scheme.PrepareGameModeGO();
                instance.transform.SetParent(levelGO.transform, true);
                scheme.AdjustPositionByRaycastDown(instance);
                GameObject.Destroy(scheme.gameObject);
            }

            LevelConfigBehaviour levelConfigBehaviour = levelGO.GetComponent<LevelConfigBehaviour>();
            if (levelConfigBehaviour != null) {
                levelConfigBehaviour.ApplyTo(this);
            }

            foreach (OptimizeThis optimizeThis in levelGO.GetComponentsInChildren<OptimizeThis>()) {
                new TileOptimizer(optimizeThis.transform);
            }
            return levelGO;
        }
    }
}
