/*
 * Drives the shared scene camera for one car. For a preview window after Start, it pins the camera
 * at a fixed offset from the car. After that, each physics step runs four effects: speed-factored
 * parameters, manual drag, damage shake and speed shake. It then blends their outputs into a
 * target position and rotation and eases the camera toward them. The manual effect's eased
 * override factor sets how far drag-driven angles and distance replace the speed-driven ones.
 */
using UnityEngine;
using GameUI;


namespace Cars.Camera {
	[RequireComponent(typeof(Rigidbody))]
	public class CarCamera : CarMonoBehaviour {
		// Input config.
		[HideInInspector]
		private SimpleRepeatButton assignedRotateCarButton;
		/// <summary>
		/// The button can be assigned before or after Start: if the manual effect already exists
		/// the setter forwards it, otherwise Start copies it over.
		/// </summary>
		public SimpleRepeatButton rotateCarButton {
			get {
				return assignedRotateCarButton;
			}
			set {
				assignedRotateCarButton = value;
				if (manualParams != null) {
					manualParams.rotateCarButton = assignedRotateCarButton;
				}
			}
		}
		
		// Setup.
		CameraController cameraController;
		
		// Effects.
		ManualParamsEffect manualParams;
		SpeedFactoredParamsCameraEffect speedFactorParams;
		DamageShakeEffect damageEffect;
		SpeedShakeEffect speedShakeEffect;

		/// <summary>
		/// Absolute Time.time at which the preview ends; SmoothMoveCamera also reads it to keep the
		/// preview speed for two more seconds.
		/// </summary>
		float stopFirstPhaseTime;
		Vector3 destPosition;
		Quaternion destRotation;

		
		protected override void Start() {
			base.Start();

			cameraController = MonoBehaviourSingleton<CameraController>.get;

			manualParams = new ManualParamsEffect(skeletonConfig.manualParams);
			manualParams.rotateCarButton = rotateCarButton;
			speedFactorParams = new SpeedFactoredParamsCameraEffect(skeletonConfig.speedFactoredParams);
			damageEffect = new DamageShakeEffect();
			speedShakeEffect = new SpeedShakeEffect(skeletonConfig.speedShake);

			// For example, starting at time 3 with a duration of 5 gives a preview until time 8.
			stopFirstPhaseTime = Time.time + skeletonConfig.carCameraPreviewDuration;
		}



		public bool previewPhaseOn {
			get {
				return Time.time < stopFirstPhaseTime;
			}
		}

		void FixedUpdate() {
			// Apply effects.
			if (previewPhaseOn) {
				// The transform is written directly every step, so the preview has no smoothing
				// and ignores all effects.
				SetCameraAtStartingPositionAndRotation();
			} else {
				// The first two effects must run before PrepareDestPositionAndRotation, which
				// reads their xyRotation, distance and lookAtOffset values.
				speedFactorParams.Apply(cameraController, car);
				manualParams.Apply(cameraController, car);
				damageEffect.Apply(cameraController, car);
				speedShakeEffect.Apply(cameraController, car);
				
				PrepareDestPositionAndRotation();
				SmoothMoveCamera();
			}
		}
		void SetCameraAtStartingPositionAndRotation() {
			Vector3 position = car.transform.position +
				car.transform.TransformVector(skeletonConfig.startingPositionOffset);
			Vector3 lookAtPos = car.transform.position +
				car.transform.TransformVector(skeletonConfig.startingPositionLookAtOffset);
			Quaternion rotation = Quaternion.LookRotation(lookAtPos - position);

			cameraController.transform.position = position;
			cameraController.transform.rotation = rotation;
		}

		/// <summary>
		/// Manual angles are added on top of the speed-driven angles, weighted by the eased
		/// override factor; LerpAngle takes the shorter way around.
		/// </summary>
		void PrepareDestPositionAndRotation() {
			// Effect params prepared.
			// Need to construct dest position and rotation.
			Vector2 xyRotation = new Vector2(speedFactorParams.xyRotation.x + Mathf.LerpAngle(0, manualParams.xyRotation.x, manualParams.easedOverrideFactor),
							 speedFactorParams.xyRotation.y + Mathf.LerpAngle(0, manualParams.xyRotation.y, manualParams.easedOverrideFactor));
			// The manual multiplier scales the distance in proportion to the override. For
			// example, with distance 8 and multiplier 0.5, a factor of 1 gives 4 and a factor of 0
			// keeps 8.
			float distance = speedFactorParams.distance * Mathf.Lerp(1f, manualParams.distanceMultiplier, manualParams.easedOverrideFactor);
			Vector3 lookAtOffset = speedFactorParams.lookAtOffset;

			// Start from a point directly behind the car, rotate it about the car's right axis by
			// x, then about world up by y.
			Vector3 destRelativeCentralPointVector = -car.transform.forward * distance;
			Quaternion destRelativeCentralPointYawQuaternion = Quaternion.AngleAxis(xyRotation.x, car.transform.right);
			Quaternion destRelativeCentralPointPitchQuaternion = Quaternion.AngleAxis(xyRotation.y, Vector3.up);
			destRelativeCentralPointVector = destRelativeCentralPointPitchQuaternion * destRelativeCentralPointYawQuaternion * destRelativeCentralPointVector;
			Vector3 lookAtPos = car.transform.position + car.transform.TransformVector(lookAtOffset);
			
			RaycastHit rayHit;
			// If geometry on the chosen layers lies between the car and the target point, the
			// camera goes to the hit point instead; trigger colliders are ignored.
			if (Physics.Raycast(car.transform.position,
			                          destRelativeCentralPointVector.normalized,
			                          out rayHit,
			                          destRelativeCentralPointVector.magnitude,
			                          skeletonConfig.cameraRaycastLayerMask.value,
			                          QueryTriggerInteraction.Ignore)) {
				destPosition = rayHit.point;
			} else {
				destPosition = car.transform.position + destRelativeCentralPointVector;
			}
			// The rotation aims from the camera's current position, not from destPosition.
			destRotation = Quaternion.LookRotation(lookAtPos - cameraController.transform.position);
		}
		
		void SmoothMoveCamera() {
			float speed;
			// Preview speed lasts for two seconds after the preview ends; after that, speed blends
			// from the factored to the manual value by the override factor.
			if (Time.time < stopFirstPhaseTime + 2f) {
				speed = skeletonConfig.carCameraPreviewCameraSpeed;
			} else {
				speed = Mathf.Lerp(skeletonConfig.cameraSpeedFactored, skeletonConfig.cameraSpeedManual, manualParams.easedOverrideFactor);
			}
			// Each step closes a fraction fixedDeltaTime * speed of the remaining gap; for
			// example, 0.02 * 5 moves 10% of the way.
			cameraController.transform.position = Vector3.Slerp(cameraController.transform.position,
			                                                    destPosition,
			                                                    Time.fixedDeltaTime * speed);
			cameraController.transform.rotation = Quaternion.Lerp(cameraController.transform.rotation,
			                                                       destRotation,
			                                                       Time.fixedDeltaTime * speed);
		}
	}
}
