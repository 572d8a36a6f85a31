/*
 * Steers by device tilt, returning the accelerometer's x directly; Show and Hide do nothing.
 */
using UnityEngine;

namespace Cars.PlayerInput {
    [System.Serializable]
    public class SteeringGyro : ISteeringMechanism {
        public void Show() {
        }

        public void Hide() {
        }

        public float CalculateSteeringFactor() {
            return Input.acceleration.x;
        }
    }
}
