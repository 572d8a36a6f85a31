/*
 * Adds nothing to the base scheme, whose hook is empty, so the player car is the spawned prefab as
 * it is.
 */
using System;
using UnityEngine;
using Cars.Skeletons;

namespace Maps.Schemes {
    [Serializable]
    public class PlayerCarScheme : Scheme {
        override protected void PrepareGameModeInstance(GameObject instance) {
            base.PrepareGameModeInstance(instance);
        }
    }
}
