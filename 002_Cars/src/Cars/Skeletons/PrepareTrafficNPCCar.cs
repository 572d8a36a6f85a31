/*
 * Sets up a traffic NPC: lights and driving lights on, no alarm, AI input enabled.
 */
using UnityEngine;

namespace Cars.Skeletons {
    public class PrepareTrafficNPCCar : PrepareStrategy {
        public override void Prepare(Car car) {
            car.lights.enabled = true;

            car.carConfig.hasAlarm = false;
            car.carConfig.hasDrivingLights = true;
            car.simpleAIInput.enabled = true;
        }
    }
}
