/*
 * Applies physics settings interpolated between the skeleton's worst and best physics
 * configurations, weighted by the upgrade levels given at construction. The result is applied
 * straight to the car.
 */
using UnityEngine;
using Cars.Upgrades;

namespace Cars.Skeletons {
    public class PreparePhysicalUpgrades : PrepareStrategy {
        private UpgradesConfig upgradesConfig;

        public PreparePhysicalUpgrades(UpgradesConfig upgradesConfig) {
            this.upgradesConfig = upgradesConfig;
        }

        public override void Prepare(Car car) {
            SkeletonPhysicsConfiguration worst = car.skeletonConfig.worstPhysicsConfig;
            SkeletonPhysicsConfiguration best = car.skeletonConfig.bestPhysicsConfig;
            SkeletonPhysicsConfiguration interpolatedConfig = SkeletonPhysicsConfiguration.ConstructInterpolated(worst, best, upgradesConfig);
            interpolatedConfig.Apply(car);
        }
    }
}
