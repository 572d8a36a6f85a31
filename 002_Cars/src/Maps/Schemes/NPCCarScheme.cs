/*
 * Readies a spawned non-player car: it picks the car's visualisation, then prepares the Skeleton
 * as a parked car carrying startingDamages.
 */
using System;
using UnityEngine;
using Cars.Skeletons;

namespace Maps.Schemes {
    [Serializable]
    public class NPCCarScheme : Scheme {
        public string visualisationPrefabName = string.Empty;
        public float startingDamages = 0;
        public VisualisationsLoader.Size carSize;

        override protected void PrepareGameModeInstance(GameObject instance) {
            Skeleton skeleton = instance.GetComponent<Skeleton>();
            // An empty name picks a random visualisation of carSize; otherwise the named one of
            // that size is used.
            if (string.IsNullOrEmpty(this.visualisationPrefabName)) {
                if (skeleton == null) {
                    Debug.LogWarning("what the fuck");
                }
                skeleton.visualisationPrefab = VisualisationsLoader.GetRandomVisualisation(this.carSize);
            } else {
                skeleton.visualisationPrefab = VisualisationsLoader.GetVisualisation(this.visualisationPrefabName, this.carSize);
            }

            // The parked setup and the damage setup are passed together in a single Prepare call.
            skeleton.Prepare(
                new PrepareParkedNPCCar(),
                new PrepareDamagedCar(this.startingDamages)
            );

            base.PrepareGameModeInstance(instance);
        }
    }
}
