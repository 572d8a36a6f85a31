/*
 * Keeps the camera's speed-shake rotation moving: each time the current lerp ends, it starts a new
 * one toward a small random rotation scaled by speed, or back to identity when the car is slow.
 */
using System;
using UnityEngine;


namespace Cars.Camera {
	[Serializable]
	public class SpeedShakeEffectConfig {
		public float minSpeedToApplyShakes = 15f;
		public float maxSpeedToApplyShakes = 80f;
	}
	
	public class SpeedShakeEffect : ICameraEffect {
		const float MAX_SHAKE_FACTOR = 0.001f;

		SpeedShakeEffectConfig config;

		public SpeedShakeEffect(SpeedShakeEffectConfig config) {
			this.config = config;
		}

		public void Apply(CameraController controller, Car car) {
			// Converts metres per second to km/h.
			float kmh = car.body.velocity.magnitude * 3.6f;
			if (kmh > config.minSpeedToApplyShakes) {
				if (controller.speedShakeRotationEffect.HasEnded()) {
					// we need to apply shake
					float speedFactor = (kmh - config.minSpeedToApplyShakes) / (config.maxSpeedToApplyShakes - config.minSpeedToApplyShakes);
					// With the defaults, 47.5 km/h gives speedFactor 0.5, so the lerp moves only
					// 0.0005 of the way toward a random rotation.
					Quaternion q = Quaternion.Lerp(Quaternion.identity, UnityEngine.Random.rotationUniform, speedFactor * MAX_SHAKE_FACTOR);
					controller.speedShakeRotationEffect.StartLerpFromLastTargetTo(q);
				}
			} else {
				// Below the threshold, the shake settles back to no rotation.
				if (controller.speedShakeRotationEffect.HasEnded()) {
					controller.speedShakeRotationEffect.StartLerpFromLastTargetTo(Quaternion.identity);
				}
			}
		}
	}
}
