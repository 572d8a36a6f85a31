/*
 * Two touch areas set a target steering value of -1, 0 or 1. The returned value moves toward that
 * target at a fixed rate per real second, so steering ramps in rather than jumping. It uses
 * realtime, so timeScale has no effect.
 */
using UnityEngine;
using GameUI;

namespace Cars.PlayerInput {
    [System.Serializable]
    public class SteeringButtons : ISteeringMechanism {
        public SimpleRepeatArea steeringButtonLeft;
        public SimpleRepeatArea steeringButtonRight;

        private float currentValue;
        private float targetValue;
        private float lastTargetValueChangedTime;
        private float lastUpdateTime;

        public void Show() {
            steeringButtonLeft.gameObject.SetActive(true);
            steeringButtonRight.gameObject.SetActive(true);
        }

        public void Hide() {
            steeringButtonLeft.gameObject.SetActive(false);
            steeringButtonRight.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returning to centre is twice as fast as turning. Going from 0 to full lock takes about
        /// 1.33 s, and releasing from full lock takes about 0.67 s.
        /// </summary>
        private float changeSpeed {
            get {
                if(targetValue == 0f) {
                    return 1.5f;
                }
                return 0.75f;
            }
        }

        public float CalculateSteeringFactor() {
            if(steeringButtonLeft == null || steeringButtonRight == null) return 0f;

            // Left wins when both areas are pressed.
            if(steeringButtonLeft.pressed) {
                targetValue = -1f;
            } else if(steeringButtonRight.pressed) {
                targetValue = 1f;
            } else {
                targetValue = 0f;
            }

            SmoothCurrentValue();

            return currentValue;
        }

        private void SmoothCurrentValue() {
            float now = Time.realtimeSinceStartup;
            float deltaTime = now - lastUpdateTime;
            // The timestamp is updated even when no move is needed, so idle frames don't pile into
            // the next delta.
            lastUpdateTime = now;

            if(currentValue == targetValue) {
                return;
            }
            if(currentValue < targetValue) {
                // Min and Max stop the value from overshooting the target.
                currentValue = Mathf.Min(currentValue + deltaTime * changeSpeed, targetValue);
            } else {
                currentValue = Mathf.Max(currentValue - deltaTime * changeSpeed, targetValue);
            }
        }
    }
}
