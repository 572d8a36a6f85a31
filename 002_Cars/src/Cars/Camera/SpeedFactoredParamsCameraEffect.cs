using System;
using UnityEngine;


namespace Cars.Camera {
	[Serializable]
	public class SpeedFactoredParamsCameraEffectConfig {
		/// <summary>
		/// With this default curve the factor stays in 0..1 (0.5 at rest), so the Min values apply
		/// only if the curve goes below 0.
		/// </summary>
		public AnimationCurve speedToAngleDistanceFactor = AnimationCurve.EaseInOut(-10f, 0f, 10f, 1f);
		
		// This is the speed with which lateCameraSpeed is trying to catch up.
		public float lateCatchUpSpeed = 25f;

		// Distances.
		public float distanceMin = 8f;
		public float distanceZero = 7f;
		public float distanceMax = 9f;

		// Angles (0 means exactly behind the car and not above, >0 means above, <0 means below).
		public float angleMin = 20f;
		public float angleZero = 40f;
		public float angleMax = 60f;

		// Field of view.
		public float fovMin = 60f;
		public float fovZero = 60f;
		public float fovMax = 70f;

		// LookAt position offset.
		public Vector3 lookAtOffsetMin = new Vector3(0f, 1f, 0f);
		public Vector3 lookAtOffsetZero = new Vector3(0f, 1f, 2f);
		public Vector3 lookAtOffsetMax = new Vector3(0f, 1f, 4f);
	}
	
	public class SpeedFactoredParamsCameraEffect : ICameraEffect {
		SpeedFactoredParamsCameraEffectConfig config;
		
		// The speed which camera thinks the car is moving at.
		// Camera tries to catch up with car's speed "sometimes"
		// rather than instantly setting it as the current speed.
		float lateCameraSpeed;
		
		public SpeedFactoredParamsCameraEffect(SpeedFactoredParamsCameraEffectConfig config) {
			this.config = config;
		}

		// Returned value.
		public Vector2 xyRotation { get; private set; }
		public float distance { get; private set; }
		public Vector3 lookAtOffset { get; private set; }
		
		public void Apply(CameraController controller, Car car) {
			// Prepare currentLateCameraSpeed.
			UpdateCurrentLateCameraSpeed(car);
			
			// Prepare basic distance/angle params.
			float speedFactor = config.speedToAngleDistanceFactor.Evaluate(lateCameraSpeed);
			PrepareDistanceAndAngle(controller, car, speedFactor);
			
			// Apply FOV effects.
			controller.camera.fieldOfView = LerpThree(config.fovMin, config.fovZero, config.fovMax, speedFactor);
		}
		
		void UpdateCurrentLateCameraSpeed(Car car) {
			Transform carTransform = car.transform;
			float directionModifier;
			// The sign comes from velocity along the car's forward axis, so reversing gives
			// negative speed; at rest the sign is -1 but the speed is 0.
			if (carTransform.InverseTransformDirection(car.body.velocity.normalized).z > 0) {
				directionModifier = 1;
			} else {
				directionModifier = -1;
			}
			//Car moving forward, camera catches up
			//else camera catches it more lazily
			float currentCarSpeedActual = car.body.velocity.magnitude;
			float currentCarSpeed = currentCarSpeedActual * directionModifier;
			// A rise in speed is adopted at once. A fall is followed by Lerp, e.g. 0.02 * 25 = 0.5
			// of the gap per step.
			if (currentCarSpeedActual > Mathf.Abs(lateCameraSpeed)) {
				lateCameraSpeed = currentCarSpeed;
			} else {
				lateCameraSpeed = Mathf.Lerp(lateCameraSpeed, currentCarSpeed, Time.fixedDeltaTime * config.lateCatchUpSpeed);
			}
		}
		
		void PrepareDistanceAndAngle(CameraController controller, Car car, float speedFactor) {
			distance = LerpThree(config.distanceMin, config.distanceZero, config.distanceMax, speedFactor);
			
			float angle = LerpThree(config.angleMin, config.angleZero, config.angleMax, speedFactor);
			// The sideways turn is left at 0 here and comes only from the manual effect.
			xyRotation = new Vector2(angle, 0f);
			
			// LookAt position prepare.
			lookAtOffset = LerpThree(config.lookAtOffsetMin, config.lookAtOffsetZero, config.lookAtOffsetMax, speedFactor);
		}

		
		/// <summary>
		/// A negative factor blends zero toward min and a positive one toward max, e.g. distance at
		/// 0.5 gives 8. Lerp clamps, so a factor beyond ±1 stays at the end value.
		/// </summary>
		float LerpThree(float min, float zero, float max, float factor) {
			if (factor < 0) {
				return Mathf.Lerp(zero, min, -factor);
			} else {
				return Mathf.Lerp(zero, max, factor);
			}
		}
		Vector3 LerpThree(Vector3 min, Vector3 zero, Vector3 max, float factor) {
			if (factor < 0) {
				return Vector3.Lerp(zero, min, -factor);
			} else {
				return Vector3.Lerp(zero, max, factor);
			}
		}
	}
}
