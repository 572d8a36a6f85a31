/*
 * Each physics step, this picks the current gear by comparing wheel rpm with ascending upper
 * limits. It also exposes the speed-based motor multiplier that CarInput uses for forward
 * throttle. Gear i covers rpm from gearsMaxRPMs[i-1] to gearsMaxRPMs[i].
 */
using UnityEngine;

namespace Cars
{
    [RequireComponent(typeof(CarWheels))]
    public class CarGears : CarMonoBehaviour
    {
        /// <summary>
        /// These limits must be non-empty and ascending, with one upper limit per gear.
        /// </summary>
        public float[] gearsMaxRPMs;
        
        public int currentGearIndex { get; private set; }

        /// <summary>
        /// The result depends only on speed, not on the gear index. Example: 20 m/s is 72 km/h, so
        /// with maxSpeed 144 the curve is read at 0.5.
        /// </summary>
        public float currentGearMotorMultiplier =>
            skeletonConfig.motorMultiplier.Evaluate(car.body.velocity.magnitude * 3.6f / carConfig.maxSpeed);

        private void FixedUpdate()
        {
            ShiftGears();
        }

        private void ShiftGears()
        {
            var rpm = car.wheels.rpm;
            var minRPM = GetMinRPMFor(currentGearIndex);
            var maxRPM = GetMaxRPMFor(currentGearIndex);

            // Gears are only read downward, stopping at gear 0. Example: with limits [1000, 2000,
            // 3000], gear 2 and rpm 900, gear 1 fails because 900 is not above 1000, so gear 0 is
            // taken.
            if (rpm < minRPM)
            {
                for (var i = currentGearIndex - 1; i >= 0; i--)
                {
                    var gearMatches =
                        (rpm > GetMinRPMFor(i));
                    var isGear0 = (i == 0);
                    if (gearMatches || isGear0)
                    {
                        currentGearIndex = i;
                        break;
                    }
                }
            }

            // Upshifting mirrors the downshift. If rpm is above every limit, the last gear is
            // kept.
            if (rpm > maxRPM)
            {
                for (var i = currentGearIndex + 1; i < gearsMaxRPMs.Length; i++)
                {
                    var gearMatches =(rpm < GetMaxRPMFor(i));
                    var lastGear = (i == (gearsMaxRPMs.Length - 1));
                    if (gearMatches || lastGear)
                    {
                        currentGearIndex = i;
                        break;
                    }
                }
            }
        }

        private float GetMinRPMFor(int gearIndex)
        {
            // -99999 acts as "no lower bound", so negative rpm from rolling backward stays in gear
            // 0.
            return (gearIndex == 0) ? -99999f : gearsMaxRPMs[gearIndex - 1];
        }

        private float GetMaxRPMFor(int gearIndex)
        {
            return gearsMaxRPMs[gearIndex];
        }
    }
}
