/*
 * Drives a car from keyboard axes, the active on-screen or tilt steering mechanism, and go/brake
 * buttons, then passes throttle and steering to the CarInput base. It also sets engine sound pitch
 * from speed. PrepareSteeringMechanism and the goButton/brakeButton assignments must happen before
 * the first Update, because UpdateInput uses all three without null checks.
 */
using UnityEngine;
using GameUI;
using Gameplay;

namespace Cars.PlayerInput {
    [RequireComponent(typeof(CarWheels))]
    [RequireComponent(typeof(Car))]
    [RequireComponent(typeof(CarGears))]
    public class CarPlayerInput : CarInput {
        public SteeringWheel180 steeringWheel;
        public SteeringGyro steeringGyro;
        public SteeringButtons steeringButtons;

        private ISteeringMechanism steeringMechanism;

        [HideInInspector]
        public SimpleRepeatButton goButton;
        [HideInInspector]
        public SimpleRepeatButton brakeButton;

        protected override void Start() {
            base.Start();
        }

        /// <summary>
        /// Can be called again when the steering mode changes. The old mechanism is hidden before
        /// the new one is shown.
        /// </summary>
        public void PrepareSteeringMechanism() {
            if(steeringMechanism != null) {
                steeringMechanism.Hide();
            }
            steeringMechanism = GetCurrentSteeringMechanism();
            steeringMechanism.Show();
        }

        private ISteeringMechanism GetCurrentSteeringMechanism() {
            switch(PlayerData.steeringMode) {
                case PlayerData.SteeringMode.WHEEL:
                    return steeringWheel;
                case PlayerData.SteeringMode.BUTTONS:
                    return steeringButtons;
                case PlayerData.SteeringMode.GYRO:
                    return steeringGyro;
            }
            // Any unlisted mode falls back to the wheel.
            return steeringWheel;
        }

        void Update() {
            UpdateInput();
            UpdateEngineSound();
        }

        private void UpdateInput() {
            float steering = 0f;
            float accel = 0f;
            
            accel = Input.GetAxis("Vertical");
            steering = Input.GetAxis("Horizontal");

            float steeringFromMechanism = steeringMechanism.CalculateSteeringFactor();
            // A nonzero mechanism value replaces the keyboard axis; an exact zero keeps the axis.
            if(steeringFromMechanism != 0f) {
                steering = steeringFromMechanism;
            }
            if(goButton.pressed) accel = 1f;
            // Brake is checked after go, so pressing both gives -1.
            if(brakeButton.pressed) accel = -1f;

            PrepareToChangeValues();
            ApplyThrottleOrBrake(accel);
            ApplySteeringAngle(steering);
        }

        private void UpdateEngineSound() {
            // Only updates while all wheels are grounded; otherwise the engine sound is not called
            // this frame.
            if(car.slipEffects.allWheelsGrounded) {
                // Converts m/s to km/h, then normalises by the best config's max speed. Example:
                // 20 m/s is 72 km/h, and with a max speed of 144 this gives 0.5.
                float vel = car.body.velocity.magnitude * 3.6f;
                vel = vel / skeletonConfig.bestPhysicsConfig.maxSpeed;
                float enginePitch = skeletonConfig.normalizedSpeedToEnginePitch.Evaluate(vel);
                car.PlayEngineSound(enginePitch);
            }
        }
    }
}
