/*
 * Base for car controllers. Callers zero the torques with PrepareToChangeValues, then call
 * ApplyThrottleOrBrake and ApplySteeringAngle to write motor torque, brake torque and steer angle
 * to car.wheels. The direction of travel decides whether an input throttles, brakes or reverses.
 * While there is no pedal input, FixedUpdate pushes against the motion.
 */
using UnityEngine;

namespace Cars
{
    [RequireComponent(typeof(CarWheels))]
    public class CarInput : CarMonoBehaviour
    {
        /// <summary>
        /// Speed in m/s below which an input opposite to the direction of travel drives the car
        /// that way instead of braking.
        /// </summary>
        private const float SPEED_IDLE = 1.0f;
        public bool notHoldingGasAndBrake { get; private set; }

        /// <summary>
        /// Each branch of ApplyThrottleOrBrake sets only one torque. Zeroing both first stops a
        /// brake step from keeping the previous step's motor torque.
        /// </summary>
        protected void PrepareToChangeValues()
        {
            car.wheels.motorTorque = 0f;
            car.wheels.brakeTorque = 0f;
        }

        protected void ApplyThrottleOrBrake(float input)
        {
            notHoldingGasAndBrake = input == 0.0f;

            // A positive dot product means the car moves along its forward axis. At exactly zero
            // velocity, the car counts as moving backward.
            var forwardDirection = Vector3.Dot(car.body.velocity, car.transform.forward) > 0f;
            if (forwardDirection)
            {
                if (input > 0f)
                {
                    Throttle(input);
                }
                else if (input < 0f)
                {
                    var velocity = car.body.velocity;
                    if (velocity.magnitude > SPEED_IDLE)
                    {
                        // input is negative here, and Brake negates it, so brake torque comes out
                        // positive.
                        Brake(input);
                    }
                    else
                    {
                        ThrottleBack(input);
                    }
                }
            }
            else
            {
                if (input > 0f)
                {
                    if (car.body.velocity.magnitude > SPEED_IDLE)
                    {
                        // This is negated so that Brake, which negates again, gets a positive
                        // torque. Example: input 0.5 with baseBrakesPower 2 gives a brake torque
                        // of 1.
                        Brake(-input);
                    }
                    else
                    {
                        Throttle(input);
                    }
                }
                else if (input < 0f)
                {
                    ThrottleBack(input);
                }
            }
        }

        private void Throttle(float input)
        {
            car.wheels.motorTorque = input * (carConfig.baseMotorPower * car.gears.currentGearMotorMultiplier);
        }

        private void ThrottleBack(float input)
        {
            car.wheels.motorTorque = input * carConfig.baseMotorPower * skeletonConfig.backGearMotorMultiplier;
        }

        private void Brake(float input)
        {
            car.wheels.brakeTorque = -input * carConfig.baseBrakesPower;
        }

        protected void ApplySteeringAngle(float input)
        {
            // Example: input 1 at 50 m/s with the default curve and 35° gives 1 × 0.55 × 35 =
            // 19.25°.
            car.wheels.steerAngle = input * skeletonConfig.steerMultiplierPerSpeed.Evaluate(car.body.velocity.magnitude) * carConfig.maxSteerAngle;
        }

        private void FixedUpdate()
        {
            if (notHoldingGasAndBrake)
            {
                // Vector3.normalized is zero for a zero vector, so a car at rest gets no force.
                car.body.AddForce(-car.body.velocity.normalized * skeletonConfig.autoBrake);
            }
        }
    }
}
