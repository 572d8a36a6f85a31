/*
 * Shows skidmarks and reacts to side-slip on each wheel. Start spawns one stopped particle system
 * per wheel and records per-wheel state. Each FixedUpdate reads every wheel's ground hit. The hit
 * starts, moves or stops that wheel's skidmark using two thresholds. The first step a wheel
 * exceeds the enable threshold also cuts the car's velocity by 10% and plays a screech. The same
 * loop sets allWheelsGrounded. Start needs car.wheels.wheels filled in, because the arrays are
 * sized and indexed from it.
 */
using Common.Managers;
using Gameplay.Audio;
using UnityEngine;

namespace Cars
{
    [RequireComponent(typeof(CarWheels))]
    public class CarSlipEffects : CarMonoBehaviour
    {
        const float SKIDMARKS_HEIGHT = 0.1f;
        const float FAKE_SIDEWAYS_STIFFNESS_FACTOR = 2f;

        /// <summary>
        /// One system per wheel index, instantiated without a parent so the trails stay in the
        /// world. OnDestroy removes them.
        /// </summary>
        ParticleSystem[] spawnedSkidmarks;

        bool[] lastSlipEnabled;
        /// <summary>
        /// Sideways friction stiffness of wheels 0–3 as it was at Start.
        /// </summary>
        float[] baseStiffnesses;

        /// <summary>
        /// Reset to true each step and cleared if any wheel has no ground hit.
        /// </summary>
        public bool allWheelsGrounded;

        protected override void Start()
        {
            base.Start();
            InitializeSkidmarks();
            RememberBaseStiffnesses();
        }

        void InitializeSkidmarks()
        {
            spawnedSkidmarks = new ParticleSystem[car.wheels.wheels.Length];

            for (int i = 0; i < car.wheels.wheels.Length; i++)
            {
                spawnedSkidmarks[i] = SpawnAndConfigure();
                // Stopped right away so each skidmark starts in the isStopped state and
                // UpdateSkidmark plays it only on slip.
                spawnedSkidmarks[i].Stop();
            }
        }

        void OnDestroy()
        {
            if (spawnedSkidmarks != null)
            {
                foreach (var spawnedSkidmark in spawnedSkidmarks)
                {
                    // Unity's null comparison skips systems whose objects were already destroyed.
                    if (spawnedSkidmark != null && spawnedSkidmark.gameObject != null)
                    {
                        Destroy(spawnedSkidmark.gameObject);
                    }
                }
            }
        }

        void RememberBaseStiffnesses()
        {
            // Reads exactly four wheels, indices 0–3 in the wheels array order.
            baseStiffnesses = new float[4];
            baseStiffnesses[0] = car.wheels.wheels[0].sidewaysFriction.stiffness;
            baseStiffnesses[1] = car.wheels.wheels[1].sidewaysFriction.stiffness;
            baseStiffnesses[2] = car.wheels.wheels[2].sidewaysFriction.stiffness;
            baseStiffnesses[3] = car.wheels.wheels[3].sidewaysFriction.stiffness;

            lastSlipEnabled = new bool[4];
            for (int i = 0; i < 4; i++)
            {
                lastSlipEnabled[i] = false;
            }
        }

        void FixedUpdate()
        {
            allWheelsGrounded = true;

            for (int i = 0; i < car.wheels.wheels.Length; i++)
            {
                WheelHit wheelHit;
                var onGround = car.wheels.wheels[i].GetGroundHit(out wheelHit);
                UpdateSkidmark(i, wheelHit, onGround);
                UpdateFakeSidewaysSlip(i, wheelHit, onGround);

                if (!onGround)
                {
                    allWheelsGrounded = false;
                }
            }
        }

        void UpdateSkidmark(int index, WheelHit wheelHit, bool onGround)
        {
            // Hysteresis: a trail starts only above sidewaysSlipToEnable and stops only below
            // sidewaysSlipToDisable. With thresholds 0.3 and 0.1, a slip of 0.2 keeps a running
            // trail going but never starts one.
            if (spawnedSkidmarks[index].isStopped)
            {
                var slipping = Mathf.Abs(wheelHit.sidewaysSlip) > skeletonConfig.sidewaysSlipToEnable;
                if (onGround && slipping)
                {
                    spawnedSkidmarks[index].Play();
                }
            }
            // Checked again rather than with else, so a trail started this step is positioned at
            // once.
            if (!spawnedSkidmarks[index].isStopped)
            {
                if (onGround)
                {
                    // Lifted 0.1 above the contact point.
                    var pos = wheelHit.point + Vector3.up * SKIDMARKS_HEIGHT;
                    spawnedSkidmarks[index].transform.position = pos;
                }
                
                var noSlippingAnymore = Mathf.Abs(wheelHit.sidewaysSlip) < skeletonConfig.sidewaysSlipToDisable;
                // Leaving the ground ends the trail even while slip stays high.
                if (!onGround || noSlippingAnymore)
                {
                    spawnedSkidmarks[index].Stop();
                }
            }
        }

        ParticleSystem SpawnAndConfigure()
        {
            var child = Instantiate(skeletonConfig.skidmarkPrefab);
            return child.GetComponent<ParticleSystem>();
        }

        void UpdateFakeSidewaysSlip(int index, WheelHit wheelHit, bool onGround)
        {
            // Uses slip only, not onGround.
            if (Mathf.Abs(wheelHit.sidewaysSlip) > skeletonConfig.sidewaysSlipToEnable)
            {
                // Edge-triggered: acts only on the step the wheel crosses the threshold. If all
                // four wheels cross on the same step, velocity is scaled by 0.9^4 ≈ 0.66.
                if (lastSlipEnabled[index] == false)
                {
                    car.body.velocity *= 0.9f;

                    lastSlipEnabled[index] = true;
                    var clip = Manager.Get<ClipsManager>().GetClipFor(GameSound.CAR_SCREECH);
                    // Skips the screech while that clip is already playing, so wheels crossing
                    // together do not stack it.
                    if (!Manager.Get<SoundsManager>().IsPlayingClip(clip))
                    {
                        car.PlaySound(GameSound.CAR_SCREECH);
                    }
                }
            }
            else
            {
                // Re-arms as soon as slip is at or below the enable threshold, not the lower
                // disable threshold.
                if (lastSlipEnabled[index])
                {
                    lastSlipEnabled[index] = false;
                }
            }
        }

        void OnGUI()
        {
        }

        /// <summary>
        /// Debug overlay for the player's car: one 300×50 box per grounded wheel, stacked down the
        /// screen.
        /// </summary>
        void DrawPlayerSlips()
        {
            if (!car.playerInput.enabled)
            {
                return;
            }
            var rect = new Rect(0, 0, 300, 50);
            for (int i = 0; i < 4; i++)
            {
                WheelHit wheelHit;
                if (car.wheels.wheels[i].GetGroundHit(out wheelHit))
                {
                    GUI.Box(rect, "W" + i + " sideway: " + wheelHit.sidewaysSlip + " forward: " + wheelHit.forwardSlip);
                }
                rect.y += 50;
            }
        }
    }
}
