/*
 * Drives a car with simplified physics until it takes damage beyond its starting level. Awake
 * disables an optional child named "SimplifiedPhysicsParent". Start hides the wheel colliders,
 * turns that child on and lowers angular drag. Each FixedUpdate pushes the rigidbody toward
 * desiredVelocity along a steered direction, then checks the end condition. Once whole-car damage
 * exceeds carConfig.startingDamages, the wheels, the angular drag and the engine sound are
 * restored, and the component disables itself so the car falls back to its regular wheel physics.
 */
using System;
using UnityEngine;

namespace Cars
{
    [RequireComponent(typeof(CarWheels))]
    public class CarSimpleAIInput : CarMonoBehaviour
    {
        public float desiredVelocity;
        public LayerMask blockRaycastMask;

        /// <summary>
        /// Evaluated at seconds since Start, and scaled in GetSteeringAngle into a steering angle.
        /// The default curve is flat at 0, so the car drives straight.
        /// </summary>
        public AnimationCurve steeringCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);

        public float brakesPower = 0.5f;

        /// <summary>
        /// A parked car plays no engine sound, and UpdateSimplifiedCarPhysics applies no force to
        /// it.
        /// </summary>
        public bool isCarParked { get { return desiredVelocity == 0; } }
        public Vector3 leftBlockRaycastOriginOffset = new Vector3(-0.75f, 0.5f, 1.5f);

        public float blockRaycastLength = 10;

        float startTime;
        GameObject simplifiedPhysicsParentGO;

        void Awake()
        {
            // The child stays inactive until Start, so its objects exist only while this component
            // drives the car.
            var simpleParent = transform.FindChild("SimplifiedPhysicsParent");
            if (simpleParent != null)
            {
                simplifiedPhysicsParentGO = simpleParent.gameObject;
                simplifiedPhysicsParentGO.SetActive(false);
            }
        }

        float baseAngularDrag;

        protected override void Start()
        {
            base.Start();

            startTime = Time.time;

            car.wheels.HideWheels();
            if (simplifiedPhysicsParentGO != null)
            {
                simplifiedPhysicsParentGO.SetActive(true);
            }

            car.body.angularVelocity = Vector3.zero;
            // Saved so CheckEndCondition can put back the original drag after the temporary 0.1.
            baseAngularDrag = car.body.angularDrag;
            car.body.angularDrag = 0.1f;

            if (!isCarParked)
            {
                car.PlayEngineSound();
            }
        }

        void FixedUpdate()
        {
            UpdateSimplifiedCarPhysics();
            CheckEndCondition();
        }

        void UpdateSimplifiedCarPhysics()
        {
            if (desiredVelocity == 0f)
            {
                return;
            }

            var currentVelocity = car.body.velocity;
            var currentSpeed = currentVelocity.magnitude;
            // Signed speed error limited to ±1. With desired 10 and speed 4 the push is 1 (full
            // forward); at speed 10.5 it is -0.5, a half-strength push backward.
            var diff = Mathf.Clamp(desiredVelocity - currentSpeed, -1f, 1f);

            var elapsedTime = Time.time - startTime;
            var currentVerticalInput = steeringCurve.Evaluate(elapsedTime);
            // The curve value is treated as steering input. Zero keeps the direction on
            // transform.forward.
            var steeringAngle = GetSteeringAngle(currentVerticalInput);

            //simulate direction changing
            //this is necessary in simplified mode
            var direction = diff * Vector3.LerpUnclamped(car.transform.forward, car.transform.right * 2f, steeringAngle / 90f);

            //round to one decimal for smooth factors
            direction = new Vector3((float)Math.Round(direction.x, 1), direction.y, (float)Math.Round(direction.z, 1));
            // After rounding, direction components lie in steps of 0.1 and are scaled by a fixed
            // 25000.
            car.body.AddForce(direction * 25000f);

            // Yaw rate is set directly from steering angle and speed. Pitch rate decays by 10% per
            // step and roll rate is zeroed. Example: angle 10, speed 20, fixedDeltaTime 0.02 gives
            // 10*20*0.02*0.1 = 0.4 rad/s.
            car.body.angularVelocity = new Vector3(car.body.angularVelocity.x * 0.9f, steeringAngle * currentSpeed * Time.fixedDeltaTime * 0.1f, 0);
        }

        float GetSteeringAngle(float input)
        {
            // Input times a speed-dependent multiplier times the car's maximum steer angle.
            return input * skeletonConfig.steerMultiplierPerSpeed.Evaluate(car.body.velocity.magnitude) * carConfig.maxSteerAngle;
        }

        void CheckEndCondition()
        {
            // Damage starts at exactly startingDamages, so any collision that adds damage ends
            // simplified mode.
            if (car.damages.wholeCarPercentageDamages > carConfig.startingDamages)
            {
                car.wheels.ShowWheels();
                // Disabling stops FixedUpdate, so this hand-back runs only once.
                this.enabled = false;
                if (simplifiedPhysicsParentGO != null)
                {
                    simplifiedPhysicsParentGO.SetActive(false);
                }
                car.body.angularDrag = baseAngularDrag;

                car.StopEngineSound();
            }
        }
    }
}
