/*
 * Preparation step that writes a fixed starting-damage value, given at construction, into the
 * car's config.
 */
using UnityEngine;

namespace Cars.Skeletons {
    public class PrepareDamagedCar : PrepareStrategy {
        private float startingDamages;

        public PrepareDamagedCar(float startingDamages) {
            this.startingDamages = startingDamages;
        }

        public override void Prepare(Car car) {
            car.carConfig.startingDamages = startingDamages;
        }
    }
}
