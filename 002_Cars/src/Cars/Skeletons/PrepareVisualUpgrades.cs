/*
 * Turns on the car's upgrades component and copies only the four visual upgrade levels into its
 * config. The physical levels in the same UpgradesConfig are left to PreparePhysicalUpgrades.
 */
using UnityEngine;
using Cars.Upgrades;

namespace Cars.Skeletons {
    public class PrepareVisualUpgrades : PrepareStrategy {
        private UpgradesConfig upgradesConfig;

        public PrepareVisualUpgrades(UpgradesConfig upgradesConfig) {
            this.upgradesConfig = upgradesConfig;
        }
        public override void Prepare(Car car) {
            car.upgrades.enabled = true;
            car.carConfig.visualBrakes = upgradesConfig.visualBrakes;
            car.carConfig.visualControlability = upgradesConfig.visualControlability;
            car.carConfig.visualDurability = upgradesConfig.visualDurability;
            car.carConfig.visualSpeed = upgradesConfig.visualSpeed;
        }
    }
}
