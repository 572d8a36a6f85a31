/*
 * Holds one set of car physics values, blends it between two configurations by upgrade level, and
 * copies the result onto a car. Interpolate turns each upgrade level into a factor by dividing by
 * MAX_LEVEL, then Mathf.Lerp moves each value from sk0's toward sk1's. Apply writes the blended
 * values into car.carConfig, so a caller interpolates first and applies afterwards.
 */
using UnityEngine;

using Cars.Upgrades;

namespace Cars.Skeletons
{
    [System.Serializable]
    public class SkeletonPhysicsConfiguration
    {
        /// <summary>
        /// These initial values last only until Interpolate runs, because the four Interpolate
        /// helpers together overwrite all six fields.
        /// </summary>
        public float brakesPower = 900;
        public float tiresStiffness = 10;
        public float maxSteerAngle = 50;
        public float maxSpeed = 120;
        public float motorPower = 900;
        public float lifeMultiplier = 1;

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("PhysicsConfig: ");
            sb.AppendLine(" - brakesPower: " + brakesPower);
            sb.AppendLine(" - tiresStiffness: " + tiresStiffness);
            sb.AppendLine(" - maxSteerAngle: " + maxSteerAngle);
            sb.AppendLine(" - maxSpeed: " + maxSpeed);
            sb.AppendLine(" - motorPower: " + motorPower);
            sb.AppendLine(" - lifeMultiplier: " + lifeMultiplier);
            return sb.ToString();
        }

        /// <summary>
        /// Returns a new instance rather than changing sk0 or sk1, and none of the field defaults
        /// survive the interpolation.
        /// </summary>
        public static SkeletonPhysicsConfiguration ConstructInterpolated(SkeletonPhysicsConfiguration sk0, SkeletonPhysicsConfiguration sk1, UpgradesConfig upgrades)
        {
            SkeletonPhysicsConfiguration sk2 = new SkeletonPhysicsConfiguration();
            sk2.Interpolate(sk0, sk1, upgrades);
            return sk2;
        }

        public void Interpolate(SkeletonPhysicsConfiguration sk0, SkeletonPhysicsConfiguration sk1, UpgradesConfig upgrades)
        {
            // Example: brakes 3 gives a factor of 3/7, about 0.43, so 900 and 1800 blend to about
            // 1286. Mathf.Lerp clamps the factor to 0..1, so a level above 7 yields sk1's value
            // and a negative level yields sk0's.
            InterpolateBrakes(sk0, sk1, upgrades.brakes / UpgradesConfig.MAX_LEVEL);
            InterpolateControlability(sk0, sk1, upgrades.controlability / UpgradesConfig.MAX_LEVEL);
            InterpolateDurability(sk0, sk1, upgrades.durability / UpgradesConfig.MAX_LEVEL);
            InterpolateSpeed(sk0, sk1, upgrades.speed / UpgradesConfig.MAX_LEVEL);
        }

        private void InterpolateBrakes(SkeletonPhysicsConfiguration sk0, SkeletonPhysicsConfiguration sk1, float factor)
        {
            brakesPower = Mathf.Lerp(sk0.brakesPower, sk1.brakesPower, factor);
        }

        private void InterpolateControlability(SkeletonPhysicsConfiguration sk0, SkeletonPhysicsConfiguration sk1, float factor)
        {
            // The controlability level drives both steering angle and tire grip with the same
            // factor.
            maxSteerAngle = Mathf.Lerp(sk0.maxSteerAngle, sk1.maxSteerAngle, factor);
            tiresStiffness = Mathf.Lerp(sk0.tiresStiffness, sk1.tiresStiffness, factor);
        }

        private void InterpolateDurability(SkeletonPhysicsConfiguration sk0, SkeletonPhysicsConfiguration sk1, float factor)
        {
            lifeMultiplier = Mathf.Lerp(sk0.lifeMultiplier, sk1.lifeMultiplier, factor);
        }

        private void InterpolateSpeed(SkeletonPhysicsConfiguration sk0, SkeletonPhysicsConfiguration sk1, float factor)
        {
            motorPower = Mathf.Lerp(sk0.motorPower, sk1.motorPower, factor);
            maxSpeed = Mathf.Lerp(sk0.maxSpeed, sk1.maxSpeed, factor);
        }

        public void Apply(Car car)
        {
            ApplyBrakes(car);
            ApplyControlability(car);
            ApplyDurability(car);
            ApplySpeed(car);
        }

        private void ApplyBrakes(Car car)
        {
            car.carConfig.baseBrakesPower = brakesPower;
        }

        private void ApplyControlability(Car car)
        {
            car.carConfig.maxSteerAngle = maxSteerAngle;
            // Tire stiffness lands in the sideways friction setting.
            car.carConfig.sidewayFrictionStiffness = tiresStiffness;
        }

        private void ApplyDurability(Car car)
        {
            car.carConfig.lifeMultiplier = lifeMultiplier;
        }

        private void ApplySpeed(Car car)
        {
            car.carConfig.maxSpeed = maxSpeed;
            car.carConfig.baseMotorPower = motorPower;
        }
    }
}
