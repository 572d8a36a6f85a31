/*
 * Loads car visualisation prefabs from Resources on first request and caches them by size in a
 * static map. The first request for a size calls LoadSize, which loads every GameObject under that
 * size's Prefabs folder and keeps the first one for each name. Later requests reuse the cache.
 * GetVisualisation looks a prefab up by name, and GetRandomVisualisation picks one by enumeration
 * position. Both log a warning and return null when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Cars.Skeletons
{
    public class VisualisationsLoader
    {
        private const string VISUALISATIONS_PATH = "Cars/Visualisations/";
        /// <summary>
        /// The cache is shared by all callers and starts null, so PrepareDictionary must run before
        /// any access.
        /// </summary>
        private static Dictionary<Size, Dictionary<string, GameObject>> sizeToNameToPrefab;

        public enum Size
        {
            MEDIUM,
            LARGE,
            HALFLARGE
        }

        private static void PrepareDictionary()
        {
            if (sizeToNameToPrefab == null)
                sizeToNameToPrefab = new Dictionary<Size, Dictionary<string, GameObject>>();
        }

        public static GameObject GetVisualisation(string carName, Size size)
        {
            PrepareDictionary();

            Dictionary<string, GameObject> d;
            if (!sizeToNameToPrefab.TryGetValue(size, out d))
            {
                LoadSize(size);
                d = sizeToNameToPrefab[size];
            }

            GameObject res;
            if (!d.TryGetValue(carName, out res))
            {
                Debug.LogWarning("Could not load car " + carName + " for size " + size + " !");
                return null;
            }

            return res;
        }

        public static GameObject GetRandomVisualisation(Size size)
        {
            PrepareDictionary();

            Dictionary<string, GameObject> d;
            if (!sizeToNameToPrefab.TryGetValue(size, out d))
            {
                LoadSize(size);
                d = sizeToNameToPrefab[size];
            }

            if(d.Count == 0)
            {
                Debug.LogWarning("There's no prefabs for size " + size + " !");
                return null;
            }

            // The integer Random.Range excludes its upper bound, so the index falls in 0..Count-1.
            // The loop then walks the dictionary's enumeration up to that position.
            int randomIndex = UnityEngine.Random.Range(0, d.Count);
            int i = 0;
            foreach (KeyValuePair<string, GameObject> pair in d)
            {
                if (i == randomIndex)
                    return pair.Value;
                i++;
            }

            return null;
        }

        private static void LoadSize(Size size)
        {
            Dictionary<string, GameObject> d = new Dictionary<string, GameObject>();

            string dir = VISUALISATIONS_PATH + SizeToDirectory(size) + "/Prefabs";

            int i = 0;
            GameObject[] gos = Resources.LoadAll<GameObject>(dir);
            foreach (GameObject go in gos)
            {
                // When two prefabs share a name, the first one loaded is kept and only added
                // prefabs are counted.
                if (!d.ContainsKey(go.name))
                {
                    d.Add(go.name, go);
                    i++;
                }
            }

            // An empty folder still stores an empty map, so that size is not reloaded and later
            // calls hit the warnings.
            sizeToNameToPrefab.Add(size, d);
            Debug.Log("Loaded " + i + " cars for visualisation size: " + size);
        }

        private static string SizeToDirectory(Size size)
        {
            // The folder name comes from the lowercased enum name passed through ToTitleCase, so
            // renaming an enum member changes the folder searched.
            return size.ToString().ToLower().ToTitleCase();
        }
    }
}
