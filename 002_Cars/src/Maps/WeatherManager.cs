/*
 * Applies one of several inspector-configured weather presets to the scene's skybox, directional
 * light, ambient light and fog. Init builds a lookup from weatherInfos keyed by type and then
 * applies DAY. SetWeather builds that lookup itself if it is still null, so it also works before
 * Init. SetRandomWeather chooses only between NIGHT and DAY. Other code can read the applied
 * preset through currentWeatherInfo.
 */
using System.Collections.Generic;
using Cars.Camera;
using Common.Managers;
using UnityEngine;

namespace Maps
{
    public class WeatherManager : Manager
    {
        /// <summary>
        /// SetRandomWeather compares Random.value against this, so with 0.4 about four calls in ten
        /// give NIGHT.
        /// </summary>
        const float NIGHT_PROBABILITY = 0.4f;
        public Light globalDirectionalLight;

        [System.Serializable]
        public class WeatherInfo
        {
            public WeatherManager.WeatherType type;
            public Material skyboxMaterial;

            public bool hasRain;
            public bool hasNightVignette;
            public bool hasHalosAndLights;
            
            public Color directionalLightColor = Color.white;

            [Range(0f, 8f)]
            public float directionalLightIntensity = 1f;

            public Color ambientColor = Color.gray;

            [Range(0f, 8f)]
            public float ambienIntensity = 1f;

            public Color fogColor = Color.gray;
        }

        public enum WeatherType
        {
            DAY = 0,
            DAY_RAINY = 1,
            NIGHT = 2,
            NIGHT_RAINY = 3
        }

        /// <summary>
        /// Inspector list of presets. Only the first entry for each WeatherType is used; later
        /// duplicates are skipped with a warning.
        /// </summary>
        public List<WeatherInfo> weatherInfos = new List<WeatherInfo>();

        /// <summary>
        /// Stays null until PrepareWeathersDictionary runs from Init or from the first SetWeather
        /// call.
        /// </summary>
        private Dictionary<WeatherType, WeatherInfo> weathersDictionary;
        private WeatherType currentWeather;

        public WeatherInfo currentWeatherInfo { get; private set; }

        public override void Init()
        {
            // To init weather in scene properly application must be in playmode, so this has to be done here
            // instead of in constructor or OnValidate
            PrepareWeathersDictionary();
            SetWeather(WeatherType.DAY);
        }

        void OnValidate()
        {
            if (Application.isPlaying)
            {
            }
        }

        private void PrepareWeathersDictionary()
        {
            weathersDictionary = new Dictionary<WeatherType, WeatherInfo>();

            foreach (var weatherInfo in weatherInfos)
            {
                if (weathersDictionary.ContainsKey(weatherInfo.type))
                {
                    Debug.LogWarning("Duplicated weather type config! " + weatherInfo.type);
                    continue;
                }

                weathersDictionary[weatherInfo.type] = weatherInfo;
            }
        }

        public void SetRandomWeather()
        {
            // Random.value lies in 0..1, so values below 0.4 pick NIGHT and all others pick DAY.
            // The rainy types are never chosen here.
            if (Random.value < NIGHT_PROBABILITY)
            {
                SetWeather(WeatherType.NIGHT);
            }
            else
            {
                SetWeather(WeatherType.DAY);
            }
        }

        public void SetWeather(WeatherType type)
        {
            // This is stored before the lookup. An undefined type still changes it, while the
            // scene and currentWeatherInfo keep the previous preset.
            currentWeather = type;

            if (weathersDictionary == null)
            {
                PrepareWeathersDictionary();
            }

            WeatherInfo weatherInfo;
            if (weathersDictionary.TryGetValue(type, out weatherInfo) == false)
            {
                Debug.LogWarning("There's no weather defined for type " + type);
                return;
            }

            // The preset material goes to both the camera controller and the global render skybox.
            MonoBehaviourSingleton<CameraController>.get.skyboxMaterial = weatherInfo.skyboxMaterial;
            RenderSettings.skybox = weatherInfo.skyboxMaterial;

            globalDirectionalLight.color = weatherInfo.directionalLightColor;
            globalDirectionalLight.intensity = weatherInfo.directionalLightIntensity;

            // Trilight mode is forced, but the preset sets only the sky colour. The equator and
            // ground colours are left unchanged.
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
            RenderSettings.ambientSkyColor = weatherInfo.ambientColor;
            RenderSettings.ambientIntensity = weatherInfo.ambienIntensity;

            // Fog is turned on for every preset and fades linearly between 65 and 80 units. Only
            // its colour comes from the preset.
            RenderSettings.fog = true;
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogColor = weatherInfo.fogColor;
            RenderSettings.fogStartDistance = 65;
            RenderSettings.fogEndDistance = 80;

            currentWeatherInfo = weatherInfo;
        }
    }
}
