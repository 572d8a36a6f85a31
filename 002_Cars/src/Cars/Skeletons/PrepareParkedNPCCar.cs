/*
 * Sets up a parked NPC. A random draw decides lights and alarm together, driving lights stay off,
 * and AI input is enabled.
 */
using UnityEngine;

namespace Cars.Skeletons {
    public class PrepareParkedNPCCar : PrepareStrategy {
        public override void Prepare(Car car) {
            // Random.value lies in [0, 1], so roughly half of the parked cars get an alarm.
            bool withAlarm = (Random.value > 0.5f);
            car.lights.enabled = withAlarm;
            car.carConfig.hasAlarm = withAlarm;
            car.carConfig.hasDrivingLights = false;
            car.simpleAIInput.enabled = true;
        }
    }
}
