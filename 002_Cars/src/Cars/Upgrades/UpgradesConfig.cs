/*
 * Holds a car's upgrade levels: four gameplay levels that SkeletonPhysicsConfiguration divides by
 * MAX_LEVEL into blend factors, and four visual levels from 0 to 3.
 */
using UnityEngine;

namespace Cars.Upgrades
{
    [System.Serializable]
    public class UpgradesConfig
    {
        /// <summary>
        /// This is a float so that level / MAX_LEVEL divides in floating point.
        /// </summary>
        public const float MAX_LEVEL = 7;

        /// <summary>
        /// Range only limits the Inspector slider, so values set from code are not clamped here.
        /// </summary>
        [Range(0, MAX_LEVEL)]
        public int brakes;
        [Range(0, MAX_LEVEL)]
        public int controlability;
        [Range(0, MAX_LEVEL)]
        public int durability;
        [Range(0, MAX_LEVEL)]
        public int speed;

        [Header("Visual upgrades")]
        [Range(0, 3)]
        public int visualBrakes;
        [Range(0, 3)]
        public int visualControlability;
        [Range(0, 3)]
        public int visualDurability;
        [Range(0, 3)]
        public int visualSpeed;
    }
}
