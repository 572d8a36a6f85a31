/*
 * Tracks collision damage for the four corners of a car plus a whole-car average, and shows
 * particle effects that escalate with damage. Start builds the corners at
 * carConfig.startingDamages. On a damaging hit, impact speed above 2 becomes a damage factor. 70%
 * of it goes to the struck corner and 10% to each other corner. The average is then recomputed,
 * and the highest effect tier whose threshold is reached is selected. Moving up a tier swaps the
 * particle system and may explode the car. Within a tier, a 0–1 factor drives colour.
 * ConstructDamagesInfo resets everything when called again.
 */
using System;
using Gameplay.Audio;
using UnityEngine;

namespace Cars.Damages
{
	public class CarDamages : CarMonoBehaviour
	{
		[Serializable]
		public class DamageEffectConfig
		{
			public float damagesTreshold;
			public DamageParticles effect = new DamageParticles();
		}

		public Transform effectsParent;

		/// <summary>
		/// Mean of the four corner values, each clamped to 0–1. CarSimpleAIInput watches it to
		/// leave simplified mode.
		/// </summary>
		public float wholeCarPercentageDamages { get; private set; }

		ParticleSystem[] spawnedParticles;
		DamagesInfo[] damageInfos;
		DamagesInfo brDamageInfo;
		DamagesInfo blDamageInfo;
		DamagesInfo rlDamageInfo;
		DamagesInfo rrDamageInfo;
		bool initialized;

		/// <summary>
		/// -1 means no effect tier reached yet.
		/// </summary>
		int currentEffectIndex = -1;

		/// <summary>
		/// A zero in either sign falls through to the rl corner.
		/// </summary>
		public float GetDamagesFor(float hSign, float vSign)
		{
			if (vSign < 0 && hSign < 0)
			{
				return brDamageInfo.damages;
			}
			if (vSign < 0 && hSign > 0)
			{
				return blDamageInfo.damages;
			}
			if (vSign > 0 && hSign < 0)
			{
				return rrDamageInfo.damages;
			}
			return rlDamageInfo.damages;
		}

		protected override void Start()
		{
			base.Start();
			ConstructDamagesInfo();
			initialized = true;
		}

		public void ConstructDamagesInfo()
		{
			if (spawnedParticles != null)
			{
				foreach (var spawnedParticle in spawnedParticles)
				{
					if (spawnedParticle != null && spawnedParticle.gameObject != null)
					{
						Destroy(spawnedParticle.gameObject);
					}
				}
			}

			currentEffectIndex = -1;

			// Slots stay empty until a tier is first reached.
			spawnedParticles = new ParticleSystem[skeletonConfig.effectsConfigs.Length];

			damageInfos = new DamagesInfo[4];
			// The string picks material and blend shape, "1" mapping to blend shape 0. The signs
			// are the local x and z side of the corner.
			damageInfos[0] = rrDamageInfo = new DamagesInfo(car.mainRenderer, "1", -1, 1, skeletonConfig.damageVisualFactor);
			damageInfos[1] = rlDamageInfo = new DamagesInfo(car.mainRenderer, "2", 1, 1, skeletonConfig.damageVisualFactor);
			damageInfos[2] = brDamageInfo = new DamagesInfo(car.mainRenderer, "3", -1, -1, skeletonConfig.damageVisualFactor);
			damageInfos[3] = blDamageInfo = new DamagesInfo(car.mainRenderer, "4", 1, -1, skeletonConfig.damageVisualFactor);
			foreach (var damageInfo in damageInfos)
			{
				damageInfo.damages = carConfig.startingDamages;
			}
			wholeCarPercentageDamages = carConfig.startingDamages;
		}

		void OnCollisionEnter(Collision collision)
		{
			if (initialized == false || GameObjectDealsDamage(collision.gameObject) == false)
			{
				return;
			}            

			var avoidanceVelocity = 2f;
			// Impacts at relative speed up to 2 do no damage. At speed 12, damages is 10.
			var damages = collision.relativeVelocity.magnitude - avoidanceVelocity;

			// Every corner is capped at 0.99 unless exploding, so a car at 0.99 or more ignores
			// further hits.
			if (damages < 0 || wholeCarPercentageDamages >= 0.99f)
			{
				return;
			}

			ApplyDamages(damages, collision);
		}

        bool GameObjectDealsDamage(GameObject gameObject)
		{
			return gameObject.tag != "Not Dealing Damage";
		}

		void ApplyDamages(float damages, Collision collision)
		{            
			// Example: damages 10 and lifeMultiplier 1 give 0.5, which is above 0.2 and plays a
			// hard-hit sound. The struck corner gains 0.35 and each other corner 0.05, raising the
			// average by 0.125.
			var damageFactor = damages / 20f / carConfig.lifeMultiplier;

			if (damageFactor > 0.2f)
			{
				if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Car"))
				{
					car.PlaySound(GameSound.CAR_HIT_ANOTHER_CAR);
				}
                else
                {
                    car.PlaySound(GameSound.CAR_HIT_SOMETHING_HARD);
                }
			}
			else
			{
				car.PlaySound(GameSound.CAR_HIT_SOMETHING_LIGHT);
			}

            var contactPoint = collision.contacts[0].point;
			// Mathf.Sign returns 1 for 0, so points on an axis count as the positive side and
			// every point maps to a corner.
			var damageInfoForLocalPosition = GetDamageInfoForLocalPosition(transform.InverseTransformPoint(contactPoint));
			damageInfoForLocalPosition.PutDamages(damageFactor * 0.70f);

			foreach (var d in damageInfos)
			{
				if (d != damageInfoForLocalPosition)
				{
					d.PutDamages(damageFactor * 0.1f);
				}
			}

			RecalculateWholeCarPercentageDamages();
			UpdateDamageEffects();
		}

		DamagesInfo GetDamageInfoForLocalPosition(Vector3 point)
		{
			var hSign = Mathf.Sign(point.x);
			var vSign = Mathf.Sign(point.z);
			foreach (var damage in damageInfos)
			{
				if (hSign == damage.hSign && vSign == damage.vSign)
				{
					return damage;
				}
			}
			return null;
		}

		void RecalculateWholeCarPercentageDamages()
		{
			wholeCarPercentageDamages = (damageInfos[0].damages + damageInfos[1].damages + damageInfos[2].damages + damageInfos[3].damages) / 4;
		}

		void UpdateDamageEffects()
		{
			var oldEffectIndex = currentEffectIndex;

			// Keeps the last tier whose threshold is met, so thresholds are expected in ascending
			// order. A tier is only recorded when reached, so the index does not drop.
			for (var i = 0; i < skeletonConfig.effectsConfigs.Length; i++)
			{
				if (wholeCarPercentageDamages >= skeletonConfig.effectsConfigs[i].damagesTreshold)
				{
					currentEffectIndex = i;
				}
			}

			if (currentEffectIndex >= 0)
			{
				var system = spawnedParticles[currentEffectIndex];
				var effectConfig = skeletonConfig.effectsConfigs[currentEffectIndex];

				// Swaps systems only on an upward tier change.
				if (oldEffectIndex < currentEffectIndex)
				{
					if (oldEffectIndex >= 0)
					{
						var oldSystem = spawnedParticles[oldEffectIndex];
						skeletonConfig.effectsConfigs[oldEffectIndex].effect.Despawn(oldSystem);
					}

					system = spawnedParticles[currentEffectIndex] = effectConfig.effect.Spawn(effectsParent);

					if (effectConfig.effect.explodesCar)
					{
						Explode();
					}
				}

				var start = effectConfig.damagesTreshold;
				// Runs to the next tier's threshold, or to 1 for the last tier. With thresholds
				// 0.3 and 0.6, an average of 0.45 gives factor (0.45-0.3)/0.3 = 0.5.
				var end = currentEffectIndex >= skeletonConfig.effectsConfigs.Length - 1 ? 1 : skeletonConfig.effectsConfigs[currentEffectIndex + 1].damagesTreshold;
				var factor = (wholeCarPercentageDamages - start) / (end - start);
				effectConfig.effect.ApplyFactor(system, factor);
			}
		}

		public void Explode()
		{
			foreach (var damageInfo in damageInfos)
			{
				// allowDestroy lifts the 0.99 cap, so the average becomes 1 and later hits are
				// ignored.
				damageInfo.PutDamages(1, true);
			}
			RecalculateWholeCarPercentageDamages();
			car.ExplodeEffect();
			car.PlaySound(GameSound.CAR_EXPLODE);
		}
	}
}
