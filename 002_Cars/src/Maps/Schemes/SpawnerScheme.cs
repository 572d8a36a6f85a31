/*
 * Turns a placed spawner into a configured CarSpawner. Its speed, delay, steering, spawn limit,
 * brake and damage settings are copied onto the spawner. Three traffic cars are then built from
 * skeletonToSpawn, each with a random visualisation of sizeToSpawn, and added to the spawner's
 * carsToSpawn list.
 */
using System;
using UnityEngine;
using Common.Utils;
using Maps.Elements;
using Cars.Skeletons;

namespace Maps.Schemes {
    [Serializable]
    public class SpawnerScheme : Scheme {
        private const int MAX_PREPARED_CARS = 3;

        public VisualisationsLoader.Size sizeToSpawn;
        public Skeleton skeletonToSpawn;
        /// <summary>
        /// Both speed and delay default to 10 to 12, and the steering curve stays flat at zero from
        /// 0 to 5.
        /// </summary>
        public MinMax velocityMinMax = new MinMax { min = 10, max = 12 };
        public MinMax delayMinMax = new MinMax { min = 10, max = 12 };
        public AnimationCurve steeringCurve = AnimationCurve.Linear(0, 0, 5, 0);
        public int maxSpawns = int.MaxValue;
        public float brakesPower = 0.5f;
        public bool startStopped = false;
        public float startingDamages = 0.0f;

        override protected void PrepareGameModeInstance(GameObject instance) {
            CarSpawner carSpawner = instance.GetComponent<CarSpawner>();
            carSpawner.velocityMinMax = this.velocityMinMax;
            carSpawner.delayMinMax = this.delayMinMax;
            carSpawner.steeringCurve = this.steeringCurve;
            carSpawner.maxSpawns = this.maxSpawns;
            carSpawner.brakesPower = this.brakesPower;
            carSpawner.startStopped = this.startStopped;
            carSpawner.startingDamages = this.startingDamages;
            carSpawner.skeletonToSpawn = this.skeletonToSpawn;
            // The spawner copies prepared traffic cars, kept under an inactive holder.
            GameObject preparedCars = new GameObject("PreparedCars");
            preparedCars.SetActive(false);
            // Passing false keeps the holder's identity local pose, so it sits exactly at the
            // spawner.
            preparedCars.transform.SetParent(instance.transform, false);
            for (int i = 0; i < MAX_PREPARED_CARS; i++) {
                // Each pass spawns a fresh skeleton, so the three cars may get different
                // visualisations.
                Skeleton skeleton = GameObject.Instantiate(this.skeletonToSpawn.gameObject).GetComponent<Skeleton>();
                skeleton.visualisationPrefab = VisualisationsLoader.GetRandomVisualisation(this.sizeToSpawn);
                skeleton.Prepare(new PrepareTrafficNPCCar());
                skeleton.transform.SetParent(preparedCars.transform, false);
                // Inactive children must be searched too, because the holder is inactive.
                carSpawner.carsToSpawn.Add(skeleton.GetComponentInChildren<Cars.Car>(true));
            }
            base.PrepareGameModeInstance(instance);
        }
    }
}
