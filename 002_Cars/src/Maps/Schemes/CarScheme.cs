/*
 * Readies a spawned car by calling Prepare with no arguments on the Skeleton component that the
 * prefab must carry.
 */
using System;
using UnityEngine;
using Cars.Skeletons;

namespace Maps.Schemes {
    [Serializable]
    public class CarScheme : Scheme {
        override protected void PrepareGameModeInstance(GameObject instance) {
            Skeleton skeleton = instance.GetComponent<Skeleton>();
            skeleton.Prepare();
        }
    }
}
