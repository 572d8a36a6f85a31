/*
 * Runs short timed physics effects on a car. TryToApplyEffect accepts an effect only when the car
 * moves at least its minimum speed and no active effect has the same type. It then starts the
 * effect, which records the time and plays a sound. Each FixedUpdate drops expired effects and
 * updates the rest. ROTATE adds yaw torque in a random direction; SLOW_DOWN adds force against
 * velocity. Both effects can fade linearly over their duration.
 */
using System;
using System.Collections.Generic;
using Gameplay.Audio;
using UnityEngine;

namespace Cars
{
	[RequireComponent(typeof(Car))]
	public class CarTimedEffects : CarMonoBehaviour
	{
		public enum EffectType
		{
			ROTATE,
			SLOW_DOWN
		}

		[Serializable]
		public class Effect
		{
			public EffectType type;
			public float minVelocityToApply = 7.5f;
			public float duration = 1f;
			public float power = 100f;
			public bool lerpDown = true;

			float startTime;
			int rotationDirection;

			public void Start(Car car)
			{
				startTime = Time.time;
				if (type == EffectType.ROTATE)
				{
					// The direction is picked once per start and kept for the whole effect.
					rotationDirection = UnityEngine.Random.value > 0.5f ? -1 : 1;
					car.PlaySound(GameSound.CAR_EFFECT_SLIDE);
				}
				else
				{
					car.PlaySound(GameSound.CAR_EFFECT_SLOWDOWN);
				}
			}

			public bool Ended()
			{
				return Time.time > startTime + duration;
			}

			public void Update(Car car)
			{
				var factor = 1f;
				if (lerpDown)
				{
					// Linear fade from 1 at start to 0 at duration.
					factor = Mathf.Clamp(1f - (Time.time - startTime) / duration, 0f, 1f);
				}

				// Power enters twice, here and in the force below. Example: power 100 halfway
				// through gives factor 50 and a multiplier of 100*50 = 5000.
				factor *= power;

				if (type == EffectType.ROTATE)
				{
					car.body.AddTorque(Vector3.up * rotationDirection * power * factor);
				}
				else if (type == EffectType.SLOW_DOWN)
				{
					car.body.AddForce(-car.body.velocity * power * factor);
				}
			}
		}

		List<Effect> currentEffects = new List<Effect>();

		void FixedUpdate()
		{
			if (currentEffects.Count > 0)
			{
				var i = 0;
				// The index advances only when nothing is removed, so no entry is skipped after
				// RemoveAt.
				while (i < currentEffects.Count)
				{
					if (currentEffects[i].Ended())
					{
						currentEffects.RemoveAt(i);
					}
					else
					{
						currentEffects[i].Update(car);
						i++;
					}
				}
			}
		}

		public void TryToApplyEffect(Effect effect)
		{
			Debug.Log("trying to apply effect: " + effect.type);

			if (car.body.velocity.magnitude < effect.minVelocityToApply)
			{
				//speed is too low for effect application
				return;
			}

			foreach (var e in currentEffects)
			{
				if (e.type == effect.type)
				{
					//already has this effect
					return;
				}
			}

			currentEffects.Add(effect);
			effect.Start(car);
		}
	}
}
