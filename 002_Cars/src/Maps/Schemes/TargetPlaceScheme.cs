/*
 * Copies the placed target's order and nav points onto the TargetPlaceController. The list is
 * copied, so edits to the spawned one leave the scheme's list intact, and navPoints must not be
 * null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Maps.Elements;

namespace Maps.Schemes {
    [Serializable]
    public class TargetPlaceScheme : Scheme {
        public int targetPlaceOrder = 0;
        public int grabbedNavPointIndex = -1;
        public List<Vector2> navPoints = null;

        override protected void PrepareGameModeInstance(GameObject instance) {
            TargetPlaceController targetPlace = instance.GetComponent<TargetPlaceController>();
            targetPlace.targetPlaceOrder = this.targetPlaceOrder;
            targetPlace.navPoints = new List<Vector2>(this.navPoints);
        }
    }
}
