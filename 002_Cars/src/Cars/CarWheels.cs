/*
 * Wraps the car's four WheelColliders behind single properties that fan out to the right wheels:
 * steering, motor, brake, rpm and sideways stiffness. Each physics step, it copies collider poses
 * onto the wheel renderers. The rl/rr pair is steered, and which pair gets motor torque depends on
 * carConfig.accelerationType. allWheels and the base rotations come from serialization or from
 * InitWithVisualisationRenderers. They must be set before Start, because Start writes stiffness
 * through allWheels. HideWheels stops both the colliders and the pose syncing.
 */
using UnityEngine;

namespace Cars
{
    public class CarWheels : CarMonoBehaviour
    {
        public WheelCollider rlWheel;
        public WheelCollider rrWheel;
        public WheelCollider blWheel;
        public WheelCollider brWheel;

        [SerializeField]
        Renderer rlWheelVisualisation;
        [SerializeField]
        Renderer rrWheelVisualisation;
        [SerializeField]
        Renderer blWheelVisualisation;
        [SerializeField]
        Renderer brWheelVisualisation;

        [SerializeField]
        Quaternion baseRLWheelRotation;
        [SerializeField]
        Quaternion baseRRWheelRotation;
        [SerializeField]
        Quaternion baseBLWheelRotation;
        [SerializeField]
        Quaternion baseBRWheelRotation;

        /// <summary>
        /// Order is rl, rr, bl, br. Per-wheel arrays elsewhere index into it.
        /// </summary>
        [SerializeField]
        WheelCollider[] allWheels;

        [HideInInspector]
        public bool usesSmartBrakes;

        public enum AccelerationType
        {
            BACK_WHEELS,
            FRONT_WHEELS,
            BOTH_WHEELS
        }

        /// <summary>
        /// Copied from carConfig in Start. Before that it holds the enum default, BACK_WHEELS.
        /// </summary>
        AccelerationType accelerationType;

        public WheelCollider[] wheels { get { return allWheels; } }

        protected override void Start()
        {
            base.Start();
            sidewaysFrictionStiffness = carConfig.sidewayFrictionStiffness;
            accelerationType = carConfig.accelerationType;
        }

        public void InitWithVisualisationRenderers(Renderer bl, Renderer br, Renderer rl, Renderer rr)
        {
            blWheelVisualisation = bl;
            brWheelVisualisation = br;
            rlWheelVisualisation = rl;
            rrWheelVisualisation = rr;

            baseRLWheelRotation = rlWheelVisualisation.transform.localRotation;
            baseRRWheelRotation = rrWheelVisualisation.transform.localRotation;
            baseBLWheelRotation = blWheelVisualisation.transform.localRotation;
            baseBRWheelRotation = brWheelVisualisation.transform.localRotation;

            // Also rebuilds allWheels in the fixed rl, rr, bl, br order.
            allWheels = new WheelCollider[] { rlWheel, rrWheel, blWheel, brWheel };
        }

        /// <summary>
        /// Reads rl only; writes both steered wheels.
        /// </summary>
        public float steerAngle { get { return rlWheel.steerAngle; } set { rlWheel.steerAngle = rrWheel.steerAngle = value; } }
        public float motorTorque
        {
            get
            {
                // With BOTH_WHEELS the getter returns rr, which holds half the set value. Setting
                // 400 puts 200 on each wheel and reads back 200.
                if (accelerationType == AccelerationType.BACK_WHEELS)
                {
                    return brWheel.motorTorque;
                }
                else
                {
                    return rrWheel.motorTorque;
                }
            }
            set
            {
                if (accelerationType == AccelerationType.BACK_WHEELS)
                {
                    blWheel.motorTorque = brWheel.motorTorque = value;
                }
                else if (accelerationType == AccelerationType.FRONT_WHEELS)
                {
                    rlWheel.motorTorque = rrWheel.motorTorque = value;
                }
                else
                {
                    blWheel.motorTorque = brWheel.motorTorque = value / 2;
                    rlWheel.motorTorque = rrWheel.motorTorque = value / 2;
                }
            }
        }

        /// <summary>
        /// The rl/rr pair gets 1.25× the value, and the getter returns br's unscaled value. Setting
        /// 100 gives rl/rr 125 and bl/br 100, and reads back 100.
        /// </summary>
        public float brakeTorque { get { return brWheel.brakeTorque; } set { rlWheel.brakeTorque = rrWheel.brakeTorque = value * 1.25f; blWheel.brakeTorque = brWheel.brakeTorque = value; } }

        /// <summary>
        /// Averages the bl/br pair whatever the acceleration type.
        /// </summary>
        public float rpm { get { return (blWheel.rpm + brWheel.rpm) / 2; } }

        float sidewaysFrictionStiffness
        {
            get
            {
                return brWheel.sidewaysFriction.stiffness;
            }
            set
            {
                // sidewaysFriction returns a struct copy, so a whole new curve is assigned. It
                // copies the other fields and replaces only stiffness.
                foreach (var w in allWheels)
                {
                    w.sidewaysFriction = new WheelFrictionCurve()
                    {
                        asymptoteSlip = w.sidewaysFriction.asymptoteSlip,
                        asymptoteValue = w.sidewaysFriction.asymptoteValue,
                        extremumSlip = w.sidewaysFriction.extremumSlip,
                        extremumValue = w.sidewaysFriction.extremumValue,
                        stiffness = value
                    };
                }
            }
        }

        bool wheelsHidden;

        void FixedUpdate()
        {
            if (wheelsHidden)
            {
                return;
            }
            Vector3 p;
            Quaternion q;
            // One pose per pair: rl's rotation is also used for rr, and bl's for br. Position p is
            // ignored.
            rlWheel.GetWorldPose(out p, out q);
            PassRotation(rlWheel, rlWheelVisualisation, baseRLWheelRotation, q);
            PassRotation(rrWheel, rrWheelVisualisation, baseRRWheelRotation, q);

            blWheel.GetWorldPose(out p, out q);
            PassRotation(blWheel, blWheelVisualisation, baseBLWheelRotation, q);
            PassRotation(brWheel, brWheelVisualisation, baseBRWheelRotation, q);
        }

        void PassRotation(WheelCollider wheel, Renderer visualisation, Quaternion baseRotation, Quaternion rot)
        {
            // Takes the collider's world rotation, then reapplies the model's rest rotation in
            // local space.
            visualisation.transform.rotation = rot;
            visualisation.transform.localRotation *= baseRotation;
        }

        public float GetWheelVisualisationWidth()
        {
            var mf = rlWheelVisualisation.GetComponent<MeshFilter>();
            var boundsSizeX = mf.mesh.bounds.size.x;
            // Mesh width along local x, scaled to world size by the renderer's lossy x scale.
            return boundsSizeX * rlWheelVisualisation.transform.lossyScale.x;
        }

        public void ApplyRandomRotationsToVisualisations()
        {
            // Moves each wheel 30% toward a fresh random rotation per call, so repeated calls
            // drift further.
            blWheelVisualisation.transform.rotation = Quaternion.Lerp(blWheelVisualisation.transform.rotation, Random.rotation, 0.3f);
            brWheelVisualisation.transform.rotation = Quaternion.Lerp(brWheelVisualisation.transform.rotation, Random.rotation, 0.3f);
            rlWheelVisualisation.transform.rotation = Quaternion.Lerp(rlWheelVisualisation.transform.rotation, Random.rotation, 0.3f);
            rrWheelVisualisation.transform.rotation = Quaternion.Lerp(rrWheelVisualisation.transform.rotation, Random.rotation, 0.3f);
        }

        public void ShowWheels()
        {
            foreach (var wheel in wheels)
            {
                wheel.gameObject.SetActive(true);
            }
            wheelsHidden = false;
        }

        public void HideWheels()
        {
            foreach (var wheel in wheels)
            {
                // Deactivating the collider objects removes them from the physics step.
                // wheelsHidden also skips the pose copy in FixedUpdate.
                wheel.gameObject.SetActive(false);
            }
            wheelsHidden = true;
        }
    }
}
