/*
 * Two serializable classes hold tuning values edited in the Unity inspector. Components derived
 * from CarMonoBehaviour read CarCommonConfig as skeletonConfig and CarInstanceConfig as carConfig,
 * taking both from the Car component in Start. CarGears, CarInput and CarLights evaluate these
 * curves, forces and colours in their physics steps.
 */
using System;
using Cars.Camera;
using Cars.Damages;
using Cars.Skeletons;
using UnityEngine;

namespace Cars
{
    [Serializable]
    public class CarCommonConfig
    {
        [Header("Base")]
        public float dragCoefficent = 1f;
        public Vector3 centerOfMass;

        [Header("Gears")]
        public AnimationCurve motorMultiplier = AnimationCurve.EaseInOut(0f, 0.25f, 1f, 1f);
        public float backGearMotorMultiplier = 0.5f;
        
        [Header("Input")]
        public float autoBrake = 0.1f;
        /// <summary>
        /// CarInput feeds raw body speed in m/s into this curve, with no conversion. With the
        /// default, the steer factor is 1 at rest and falls linearly to 0.1 at 100 m/s; at 50 m/s
        /// it is 0.55.
        /// </summary>
        public AnimationCurve steerMultiplierPerSpeed = AnimationCurve.Linear(0f, 1f, 100f, 0.1f);
        public AnimationCurve normalizedSpeedToEnginePitch = AnimationCurve.Linear(0f, 0.1f, 1f, 2f);
        
        [Header("Lights")]
        public float alarmDuration = 8f;
        /// <summary>
        /// CarLights multiplies Time.time by this value and rounds the result, switching between
        /// lit and dark whenever the parity changes. At 4, each phase lasts about 0.25 s.
        /// </summary>
        public float alarmColorChangeSpeed = 4f;
        /// <summary>
        /// Each flare colour is a Lerp from black to the light colour by this factor, so 0.47 gives
        /// flares at 47% of the light colour.
        /// </summary>
        public float flaresColorFactor = 0.47f;
        /// <summary>
        /// This is multiplied by fixedDeltaTime to give the Lerp fraction for each step. At 3 with
        /// a 0.02 s step, the colour covers 6% of the remaining gap per step.
        /// </summary>
        public float colorChangeSpeed = 3f;
        public Color frontColorStatic = Color.white;
        public Color backColorStatic = Color.red;
        public Color backColorBackward = Color.white;
        public Color backColorBrakes = Color.red;
        public float sidewaysSlipToEnable = 0.7f;
        public float sidewaysSlipToDisable = 0.6f;
        public AnimationCurve damageVisualFactor =  AnimationCurve.Linear(0f, 0f, 1f, 1f);

        [Header("Skidmarks")]
        public GameObject skidmarkPrefab;
        
        [Header("Damages")]
        public CarDamages.DamageEffectConfig[] effectsConfigs;

        [Header("Upgrades")]
        public SkeletonPhysicsConfiguration worstPhysicsConfig;
        public SkeletonPhysicsConfiguration bestPhysicsConfig;

        public LayerMask cameraRaycastLayerMask;
        public SpeedFactoredParamsCameraEffectConfig speedFactoredParams;
        public ManualParamsEffectConfig manualParams;
        public SpeedShakeEffectConfig speedShake;
        [Header("Camera")]
        public Vector3 startingPositionOffset = Vector3.right * 3;
        public Vector3 startingPositionLookAtOffset = Vector3.up;
        public float carCameraPreviewDuration = 1f;
        public float carCameraPreviewCameraSpeed = 1f;
        public float cameraSpeedManual = 25f;
        public float cameraSpeedFactored = 25f;
    }

    [Serializable]
    public class CarInstanceConfig
    {
        [Header("Base")]
        public float maxSpeed;

        [Header("Lights")]
        public bool hasAlarm;
        public bool hasDrivingLights;
        /// <summary>
        /// The alarm fires only once whole-car damage exceeds this value plus 0.01.
        /// </summary>
        public float startingDamages;
        
        [Header("Upgrades")]
        [Range(0, 3)] public int visualBrakes;
        [Range(0, 3)] public int visualControlability;
        [Range(0, 3)] public int visualDurability;
        [Range(0, 3)] public int visualSpeed;
        /// <summary>
        /// Forward torque is input × this × the gear multiplier. Reverse torque is input × this ×
        /// backGearMotorMultiplier.
        /// </summary>
        public float baseMotorPower = 1f;
        public float baseBrakesPower = 1f;

        [Header("Input")]
        public float maxSteerAngle = 35f;

        [Header("Damages")]
        public float lifeMultiplier = 1f;

        [Header("Wheels")]
        public float sidewayFrictionStiffness = 1f;
        public CarWheels.AccelerationType accelerationType = CarWheels.AccelerationType.FRONT_WHEELS;
    }
}
