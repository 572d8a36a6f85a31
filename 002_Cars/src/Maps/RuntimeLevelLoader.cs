/*
 * Spawns the currently chosen level, picks a random weather, switches the level's halo lights to
 * suit it and adds a looping city traffic sound to the level root. It remembers the spawned root
 * so DestroyPreviouslyLoadedLevel can remove it; call that before loading again, because
 * LoadCurrentLevel overwrites the stored root without destroying it.
 */
using System;
using UnityEngine;
using Common.Managers;
using Maps.Elements;
using Gameplay.Audio;
using Common.Utils;

namespace Maps {
    public class RuntimeLevelLoader : Singleton<Maps.RuntimeLevelLoader> {

        private GameObject loadedLevelGO = null;

        public bool anyLevelLoaded { get; private set; }

        public bool LoadCurrentLevel() {
            GameObject levelGO = Manager.Get<LevelsManager>().currentChoosedLevel.SpawnLevel();
            // A failed spawn returns false before any weather or state change.
            if (levelGO == null) {
                return false;
            }

            Manager.Get<WeatherManager>().SetRandomWeather();
            bool hasHalosAndLights = Manager.Get<WeatherManager>().currentWeatherInfo.hasHalosAndLights;
            Transform[] lights = levelGO.transform.FindChildrenRecursively("Halo");
            foreach (Transform lightTransform in lights) {
                lightTransform.gameObject.SetActive(hasHalosAndLights);
            }

            this.loadedLevelGO = levelGO;
            AddCityAmbientSound(this.loadedLevelGO);

            anyLevelLoaded = true;
            return true;
        }

        public void DestroyPreviouslyLoadedLevel() {
            if (anyLevelLoaded) {
                GameObject.Destroy(loadedLevelGO);
                // FindObjectsOfType finds only active target places, and they are hidden rather
                // than destroyed.
                TargetPlaceController[] targets = FindObjectsOfType<TargetPlaceController>();
                foreach (TargetPlaceController target in targets) {
                    target.gameObject.SetActive(false);
                }
                anyLevelLoaded = false;
            }
        }

        private void AddCityAmbientSound(GameObject levelGO) {
            AudioSource cityTrafficAudioSource = levelGO.AddComponent<AudioSource>();
            cityTrafficAudioSource.playOnAwake = true;
            cityTrafficAudioSource.loop = true;
            AudioClip cityTrafficClip = Manager.Get<ClipsManager>().GetClipFor(GameSound.CITY_TRAFFIC);
            cityTrafficAudioSource.clip = cityTrafficClip;
            // Starts at a random point so the loop doesn't always begin at the clip start; a 30 s
            // clip gives a start between 1 and 29 s.
            cityTrafficAudioSource.time = UnityEngine.Random.Range(1, cityTrafficClip.length - 1);
            cityTrafficAudioSource.volume = 0.5f;
            cityTrafficAudioSource.outputAudioMixerGroup = Manager.Get<SoundsManager>().masterMixerGroup;
            cityTrafficAudioSource.Play();
        }
    }
}
