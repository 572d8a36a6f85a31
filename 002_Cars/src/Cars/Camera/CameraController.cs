using System;
using UnityEngine;


namespace Cars.Camera {
	/// <summary>
	/// The camera rig that CarCamera moves. The camera is a child of the rig; each frame the shake
	/// effects' rotations are applied over the rig's rotation as the camera's local rotation.
	/// </summary>
	public class CameraController : MonoBehaviourSingleton<CameraController> {
		/// <summary>
		/// Shakes towards random rotations by intensity (the part of a full random turn), fading
		/// out over duration.
		/// </summary>
		[Serializable]
		public class ShakeRotationEffect {
			public float duration = 0.5f;
			[HideInInspector]
			public float intensity;

			float endTime;

			public void StartShake() {
				endTime = Time.time + duration;
			}

			public Quaternion rotation {
				get {
					float left = (endTime - Time.time) / duration;
					if (left <= 0f) {
						return Quaternion.identity;
					}
					return Quaternion.Lerp(Quaternion.identity, UnityEngine.Random.rotationUniform, intensity * left);
				}
			}
		}

		/// <summary>
		/// Turns from one target rotation to the next over duration.
		/// </summary>
		[Serializable]
		public class LerpRotationEffect {
			public float duration = 0.1f;

			Quaternion from = Quaternion.identity;
			Quaternion to = Quaternion.identity;
			float startTime;

			public bool HasEnded() {
				return Time.time >= startTime + duration;
			}

			public void StartLerpFromLastTargetTo(Quaternion target) {
				from = to;
				to = target;
				startTime = Time.time;
			}

			public Quaternion rotation {
				get {
					return Quaternion.Lerp(from, to, (Time.time - startTime) / duration);
				}
			}
		}

		public UnityEngine.Camera camera;
		public ShakeRotationEffect damageShakeRotationEffect = new ShakeRotationEffect();
		public LerpRotationEffect speedShakeRotationEffect = new LerpRotationEffect();

		/// <summary>
		/// The sky of this camera, drawn by the camera's Skybox.
		/// </summary>
		public Material skyboxMaterial {
			get {
				return camera.GetComponent<Skybox>().material;
			}
			set {
				camera.GetComponent<Skybox>().material = value;
			}
		}

		void LateUpdate() {
			camera.transform.localRotation = damageShakeRotationEffect.rotation * speedShakeRotationEffect.rotation;
		}
	}
}
