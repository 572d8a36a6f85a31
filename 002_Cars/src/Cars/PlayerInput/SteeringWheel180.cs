/*
 * Turns an on-screen wheel image by dragging. While the area is pressed, the target angle follows
 * the change in touch angle around the area's local origin, and the image moves halfway toward it
 * each call. On release, the image eases back to upright over wheelReturnDuration. The steering
 * factor is read from the image's current rotation, not the target.
 */
using UnityEngine;
using GameUI;
using Common.Utils;

namespace Cars.PlayerInput {
    [System.Serializable]
    public class SteeringWheel180 : ISteeringMechanism {
        [HideInInspector]
        public UnityEngine.UI.Image steeringWheelImage;
        [HideInInspector]
        public SimpleRepeatButton steeringWheelArea;
        public EaseType wheelReturnEaseType = EaseType.OutBack;
        public float wheelReturnDuration = 1f;

        /// <summary>
        /// Touch angle from the previous call, in degrees, with 0 pointing up.
        /// </summary>
        private float lastTouchAngle;
        private bool rotating;
        private float rotationEndTime;
        /// <summary>
        /// Kept in [0, 360) by Mathf.Repeat.
        /// </summary>
        private float currentTargetWheelAngle;
        private Vector3 lastTouchScreenPos;

        public void Show() {
            steeringWheelArea.gameObject.SetActive(true);
            steeringWheelImage.gameObject.SetActive(true);
        }

        public void Hide() {
            steeringWheelArea.gameObject.SetActive(false);
            steeringWheelImage.gameObject.SetActive(false);
        }

        public float CalculateSteeringFactor() {
            if(steeringWheelArea == null || steeringWheelImage == null) return 0f;

            if(steeringWheelArea.pressed) {
                // On the first pressed frame, the current touch and image angles are recorded so
                // grabbing the wheel doesn't snap it.
                if(!rotating) {
                    StartRotation();
                }
                UpdateRotating();
            } else {
                if(rotating) {
                    EndRotation();
                }
                UpdateNotRotating();
            }

            return GetCurrentSteerFactor();
        }

        private void StartRotation() {
            rotating = true;
            ApplyTouchStartToWheelAngle();
        }

        private void UpdateRotating() {
            ApplyTouchToWheelAngle();
            // Moves half the shortest-arc distance per call, so the follow speed depends on frame
            // rate.
            float angle = Mathf.LerpAngle(steeringWheelImage.transform.eulerAngles.z, currentTargetWheelAngle, 0.5f);
            steeringWheelImage.transform.eulerAngles = Vector3.forward * angle;
        }

        private void EndRotation() {
            rotating = false;
            rotationEndTime = Time.realtimeSinceStartup;
        }

        private void UpdateNotRotating() {
            // Returns via whichever of 0 or 360 lies on the current side. A wheel at 300 eases up
            // to 360 and one at 60 eases down to 0, so it unwinds instead of spinning through 180.
            float targetAngle = (currentTargetWheelAngle < 180) ? 0 : 360;
            float factor = (Time.realtimeSinceStartup - rotationEndTime) / wheelReturnDuration;
            steeringWheelImage.transform.eulerAngles = Vector3.forward * Easing.Ease(wheelReturnEaseType, currentTargetWheelAngle, targetAngle, factor);
        }

        private void ApplyTouchStartToWheelAngle() {
            float touchAngle = GetCurrentTouchAngle();
            lastTouchAngle = touchAngle;
            currentTargetWheelAngle = steeringWheelImage.transform.eulerAngles.z;
        }

        private void ApplyTouchToWheelAngle() {
            float touchAngle = GetCurrentTouchAngle();
            // Signed shortest difference in [-180, 180]. A touch moving from 350 to 10 gives +20,
            // not -340.
            float diff = Mathf.DeltaAngle(lastTouchAngle, touchAngle);

            float targetAngle = currentTargetWheelAngle + diff;

            // fixes wn error, which is around 180 deg - the wheel should 
            // stop spinning circle-like and turn back when it's near the 180 deg
            if(currentTargetWheelAngle > 90 && currentTargetWheelAngle < 180 && targetAngle > 179 && diff > 0) {
                targetAngle = 179;
            }
            // Example: at 200 with a diff of -25 the target would be 175, so it is held at 181.
            if(currentTargetWheelAngle > 180 && currentTargetWheelAngle < 270 && targetAngle < 181 && diff < 0) {
                targetAngle = 181;
            }

            currentTargetWheelAngle = Mathf.Repeat(targetAngle, 360);
            lastTouchAngle = touchAngle;
        }

        private float GetCurrentTouchAngle() {
            Vector3 touchPos = GetTouchScreenPos();
            Vector2 relative = touchPos;
            // A null camera treats the point as screen-space overlay. The local point is relative
            // to the area's pivot.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(steeringWheelArea.rectTransform, relative, null, out relative);
            // Atan2 measures from the +x axis. Subtracting 90 makes straight up 0, so a touch
            // directly left gives 180 - 90 = 90.
            float angle = Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg;

            angle -= 90;
            if(angle < 0) angle += 360;

            return angle;
        }

        private Vector3 GetTouchScreenPos() {
            // Uses the live touch whose fingerId matches the area's. If none matches, the previous
            // position is returned, so the angle diff becomes 0.
            foreach(var touch in Input.touches) {
                if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                    continue;
                }
                if(touch.fingerId != steeringWheelArea.fingerId) {
                    continue;
                }
                lastTouchScreenPos = touch.position;
                break;
            }
            return lastTouchScreenPos;
        }

        private float GetCurrentSteerFactor() {
            // from -1 to 1
            float wheelAngle = steeringWheelImage.transform.eulerAngles.z;
            // Angles above 180 become negative, so 350 turns into -10 and yields about +0.056. An
            // angle of 90 yields -0.5 and 180 yields -1.
            if(wheelAngle > 180) wheelAngle -= 360;
            return (-wheelAngle / 180);
        }
    }
}
