/*
 * Runs a parking target that reacts to the player's car. While the target is visible, trigger
 * enter and exit track the Car of any collider whose parent has a CarPlayerInput. Each physics
 * step then scores how close, aligned and slow that car is and sets the pulse speed from that
 * score. Once the score passes 0.75, the place is applied: the finished effect is shown and a
 * sound plays.
 */
using System.Collections.Generic;
using UnityEngine;

using Cars;
using Cars.PlayerInput;
using Common.Managers;
using Common.Managers.Audio;
using Gameplay.Audio;

namespace Maps.Elements
{
	public class TargetPlaceController : MonoBehaviour
	{
		public int targetPlaceOrder;
        public List<Vector2> navPoints;
        private List<Material> childMaterials;
		public float textureAnimSpeed = 1f;
		public Color normalColor = Color.grey;
		public Color carNearColor = Color.green;
		public float maxDistance = 5f;
		public ParticleSystem pulsingParticleSystem;
		public GameObject appliedEffectGameObject;
		public const float MIN_FACTOR_TO_APPLY_TARGET_PLACE = 0.75f;

		private bool visible = false;
		private const float baseSpeed = 5f;
		private const float carNearSpeed = 0.9f;

		private void Start()
		{
			if (pulsingParticleSystem == null)
			{
				pulsingParticleSystem = transform.FindChild("Particle System Parking").GetComponent<ParticleSystem>();
			}
			if (appliedEffectGameObject == null)
			{
				appliedEffectGameObject = transform.FindChild("parking_end_v2").gameObject;
			}
		}

		public bool targetPlaceApplied { get; private set; }
		public Car player { get; private set; }

		public void SetVisible(bool visible)
		{
			this.visible = visible;
			pulsingParticleSystem.gameObject.SetActive(visible);
		}

		private void FixedUpdate()
		{
			if (!visible)
			{
				return;
			}
			if (targetPlaceApplied)
			{
				// Once applied, the current speed is divided again on every physics step, so the
				// pulses keep slowing toward zero instead of settling.
				pulsingParticleSystem.startSpeed = pulsingParticleSystem.startSpeed / 5f;
			}
			else
			{
				if (player != null)
				{
					// Each factor is 1 at best. With maxDistance 5, a car 1 unit away gives 0.8;
					// beyond 5 units the factor goes negative.
					float distanceFactor = Vector3.Distance(transform.position, player.transform.position);
					distanceFactor = 1f - (distanceFactor / maxDistance);
					// Parallel or opposite facing both count, and the tenth power is strict: 30
					// degrees off gives 0.866^10, about 0.24.
					float angleFactor = Mathf.Pow(Mathf.Abs(Vector3.Dot(transform.forward, player.transform.forward)), 10f);

					// Lerp clamps its parameter, so speeds of 3 or more give 0. A speed of 0.3
					// gives 0.9.
					float velocityFactor = Mathf.Lerp(1f, 0f, player.body.velocity.magnitude / 3f);
			
					float factor = Mathf.Min(new float[] {distanceFactor, angleFactor, velocityFactor});
					// A factor of 0 or below keeps baseSpeed 5 and a factor of 1 drops it to 0.9.
					// With the example values above, min(0.8, 1, 0.9) = 0.8 exceeds 0.75, so the
					// place applies.
					pulsingParticleSystem.startSpeed = Mathf.Lerp(baseSpeed, carNearSpeed, factor);

					if (factor > MIN_FACTOR_TO_APPLY_TARGET_PLACE)
					{
						Apply();
					}
				}
				else
				{
					pulsingParticleSystem.startColor = normalColor;
					pulsingParticleSystem.startSpeed = baseSpeed;
				}
			}
		}

		private void Apply()
		{
			// Nothing here clears this flag, so after this call FixedUpdate never scores the car
			// again and Apply runs only once.
			targetPlaceApplied = true;
			appliedEffectGameObject.gameObject.SetActive(true);

			var sound = new Sound {
	            clip = Manager.Get<ClipsManager>().GetClipFor(GameSound.PARKING_PLACE_APPLIED),
	            mixerGroup = Manager.Get<MixersManager>().uiMixerGroup
	        };
	        sound.Play();
		}

		void OnTriggerEnter(Collider collider)
		{
			if (!visible)
			{
				return;
			}
			// The search goes up through parents so that colliders on child parts of the car
			// count; the Car component must sit on the same object as CarPlayerInput.
			CarPlayerInput player = collider.GetComponentInParent<CarPlayerInput>();
			if (player != null)
			{
				this.player = player.GetComponent<Car>();
			}
		}

		void OnTriggerExit(Collider collider)
		{
			if (!visible)
			{
				return;
			}
			CarPlayerInput player = collider.GetComponentInParent<CarPlayerInput>();
			if (player != null)
			{
				this.player = null;
			}
		}
	}
}
