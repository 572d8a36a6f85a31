/*
 * Starts a rotation shake on the camera whenever the car's overall damage has risen since the
 * previous call.
 */
using UnityEngine;


namespace Cars.Camera {
	public class DamageShakeEffect : ICameraEffect {
		const float MAX_SHAKE_FACTOR = 0.001f;
		
		float lastOveralDamage;
		
		public DamageShakeEffect() {
		}
		
		public void Apply(CameraController controller, Car car) {
			float overalDamage = car.damages.wholeCarPercentageDamages;
			if (lastOveralDamage < overalDamage) {
				float change = overalDamage - lastOveralDamage;
				// For example, a rise of 10 gives intensity 0.5, while a rise of 0.2 is raised to
				// the floor of 0.0225.
				controller.damageShakeRotationEffect.intensity = Mathf.Clamp(Mathf.Max(0.0225f, change / 20f), 0, 1f);
				controller.damageShakeRotationEffect.StartShake();
			}
			// The baseline is stored on every call, so only rises trigger a shake.
			lastOveralDamage = overalDamage;
		}
	}
}
