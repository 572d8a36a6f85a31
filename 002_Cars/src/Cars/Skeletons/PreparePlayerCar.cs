/*
 * Sets up a player-driven car. It turns on lights and slip effects, marks driving lights on and
 * alarm off, and sets the acceleration type.
 */
using UnityEngine;

namespace Cars.Skeletons {
    public class PreparePlayerCar : PrepareStrategy {
        private bool allowPlayerInput;
        private bool allowCamera;
        private CarWheels.AccelerationType accelerationType;

        public PreparePlayerCar(bool allowPlayerInput = true, bool allowCamera = true,  CarWheels.AccelerationType accelerationType = CarWheels.AccelerationType.BACK_WHEELS) {
            this.allowPlayerInput = allowPlayerInput;
            this.allowCamera = allowCamera;
            this.accelerationType = accelerationType;
        }

        public override void Prepare(Car car) {
            car.lights.enabled = true;
            car.slipEffects.enabled = true;
            // Input and camera are only ever enabled here. Passing false leaves whatever state
            // they already had.
            if(allowPlayerInput) {
                car.playerInput.enabled = true;
            }
            if(allowCamera) {
                car.carCamera.enabled = true;
            }
            car.carConfig.hasAlarm = false;
            car.carConfig.hasDrivingLights = true;
            car.carConfig.accelerationType = accelerationType;
        }
    }
}
