/*
 * Turns drags on the rotate button into camera orbit angles and a distance multiplier, plus a 0 to
 * 1 override factor saying how much they replace the automatic values. Apply detects press and
 * release edges, updates the angles while the button is held, and records the car's position
 * there. The factor jumps to 1 on press. After release it decays only once the car has moved far
 * enough from the last recorded position.
 */
using System;
using GameUI;
using Common.Utils;
using UnityEngine;


namespace Cars.Camera {
	[Serializable]
	public class ManualParamsEffectConfig {
		// X - up/down.
		// Y - left/right.
		public float xSpeed = 10f;
		public float ySpeed = 10f;
		public float minXRotation = 5f;
		public float maxXRotation = 80f;
		public float minDistanceMultiplier = 0.5f;
		public float maxDistanceMultiplier = 1f;
		
		// Override factoring.
		public float overridenessAcceleration = 2f;
		public float overridenessDeceleration = 0.5f;
		public float minDistanceToDecelerateFactor = 5f;
		public EaseType overrideFactorEaseType;
	}
	
	public class ManualParamsEffect : ICameraEffect {
		ManualParamsEffectConfig config;
		[HideInInspector]
		public SimpleRepeatButton rotateCarButton;

		// Modifying factor.
		// From 0 to 1.
		// Represents the "part" of manual effects that should take place.
		float overrideFactor;
		bool wasPressedLastTime;
		public float easedOverrideFactor { get; private set; }

		// Deceleration buttons.
		Vector3 lastRotationCarPosition;

		// XY rotation.
		public Vector2 xyRotation { get; private set; }
		public float distanceMultiplier { get; private set; }
		
		int fingerId;
		
		Vector3 lastDragPos;
		Vector3 lastTouchScreenPos;

		
		public ManualParamsEffect(ManualParamsEffectConfig config) {
			this.config = config;
		}
		
		public void Apply(CameraController controller, Car car) {
			// rotateCarButton must be assigned before the first Apply.
			if (!wasPressedLastTime && rotateCarButton.pressed) {
				DragStart();
			} else if (wasPressedLastTime && !rotateCarButton.pressed) {
				DragEnd();
			} // If pressed is the same as last time, nothing should be done.
			wasPressedLastTime = rotateCarButton.pressed;
			
			if (rotateCarButton.pressed) {
				DragUpdate();
				lastRotationCarPosition = car.transform.position;
			}
			UpdateFactor(car);
		}
		
		void DragStart() {
			// A partly decayed override restarts from a proportionally smaller angle; for example,
			// factor 0.5 and x 60 give 30.
			xyRotation = overrideFactor * xyRotation;
			lastDragPos = GetTouchScreenPos();
		}
		void DragUpdate() {
			Vector3 currentDragPos = GetTouchScreenPos();
			// Dividing by Screen.dpi turns pixels into inches: a 160 px vertical drag at 160 dpi
			// with xSpeed 10 adds 10 degrees to x.
			Vector3 difference = lastDragPos - currentDragPos;
			lastDragPos = currentDragPos;
			
			Vector2 candidateXYRotation = xyRotation +
				(new Vector2(difference.y / Screen.dpi * config.xSpeed,
				             difference.x / Screen.dpi * config.ySpeed));
			// Angles above 180 are shifted down by 360.
			if (candidateXYRotation.x > 180) {
				candidateXYRotation.x -= 360;
			}
			if (candidateXYRotation.y > 180) {
				candidateXYRotation.y -= 360;
			}
			// Only x is clamped (5 to 80 by default); y can keep growing in either direction.
			candidateXYRotation.x = Mathf.Clamp(candidateXYRotation.x, config.minXRotation, config.maxXRotation);
			
			xyRotation = candidateXYRotation;
			
			// With the defaults, x 42.5 gives an interpolation factor of 0.5 and a multiplier of
			// 0.75.
			float xRotationInterpolatorFactor = (candidateXYRotation.x - config.minXRotation) /
				(config.maxXRotation - config.minXRotation);
			distanceMultiplier = Mathf.Lerp(config.minDistanceMultiplier, config.maxDistanceMultiplier, xRotationInterpolatorFactor);
		}
		void DragEnd() {
		}
		
		/// <summary>
		/// If no live touch matches the button's finger, the last known position is returned, so
		/// the drag delta becomes zero instead of jumping.
		/// </summary>
		Vector3 GetTouchScreenPos() {
			foreach (var touch in Input.touches) {
				if (touch.phase != TouchPhase.Canceled &&
				    touch.phase != TouchPhase.Ended &&
				    touch.fingerId == rotateCarButton.fingerId) {
					lastTouchScreenPos = touch.position;
					break;
				}
			}
			return lastTouchScreenPos;
		}
		
		void UpdateFactor(Car car) {
			if (overrideFactor < 1f && rotateCarButton.pressed) {
				overrideFactor = 1f;
			}
			// At the default rate of 0.5 per second, a full decay from 1 to 0 takes two seconds of
			// steps, counted only while the car is more than minDistanceToDecelerateFactor away.
			if (overrideFactor > 0f
			    && !rotateCarButton.pressed
				&& Vector3.Distance(car.transform.position, lastRotationCarPosition) > config.minDistanceToDecelerateFactor) {
				overrideFactor = Mathf.Max(0f, overrideFactor - Time.fixedDeltaTime * config
				                         	.overridenessDeceleration);
			}
			
			easedOverrideFactor = Easing.Ease(config.overrideFactorEaseType, 0f, 1f, overrideFactor);
		}
	}
}
