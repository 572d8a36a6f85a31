/*
 * Its preparation hook does nothing, so a tile is just the spawned prefab.
 */
using System;
using Maps.Elements;
using UnityEngine;
using Common.Utils;

namespace Maps.Schemes {
    [Serializable]
    public class TileScheme : Scheme {
        override protected void PrepareGameModeInstance(GameObject instance) {
        }
    }
}
