/*
 * Drives head and tail lights by easing four light materials' shader colours toward target colours
 * each physics step, mirroring them weaker on four lens flares. Targets come from one of two modes
 * in the instance config. With the alarm, the lights blink for a fixed time after damage first
 * rises. With driving lights, the player car's back colour follows braking and reversing, and
 * lights on damaged corners go dark. The component disables itself in Start when the weather has
 * no halos and lights.
 */
using Common.Managers;
using Gameplay.Audio;
using Maps;
using UnityEngine;

namespace Cars
{
	public class CarLights : CarMonoBehaviour
	{
		/// <summary>
		/// Amount of whole-car damage, above startingDamages, that fires the alarm.
		/// </summary>
		private const float OVERAL_DAMAGE_TO_TRIGGER_ALARM = 0.01f;
		/// <summary>
		/// Corner damage above which that corner's flare and material are switched off.
		/// </summary>
		private const float CRASH_LIGHT_DAMAGES = 0.25f;

	    /// <summary>
	    /// Through the properties below, rlFlare and rrFlare follow the front colour, and blFlare
	    /// and brFlare follow the back colour.
	    /// </summary>
	    public LensFlare rlFlare, rrFlare,
							blFlare, brFlare;

		public Light frontLight, backLight;
		
		private Material frontLightMaterialFirst;
		private Material frontLightMaterialSecond;
		private Material backLightMaterialFirst;
		private Material backLightMaterialSecond;
		private Color targetFrontLightsColor = Color.black;
		private Color targetBackLightsColor = Color.black;

		private bool alarmFired;
		private float alarmEndTime;
		
		/// <summary>
		/// Once the component is disabled, including by weather in Start, the flares stay where
		/// they are.
		/// </summary>
		public void AssignFlaresPositions(Vector3 bl, Vector3 br, Vector3 rl, Vector3 rr)
		{
			if (!enabled)
				return;
			
			blFlare.transform.position = bl;
			brFlare.transform.position = br;
			rlFlare.transform.position = rl;
			rrFlare.transform.position = rr;
		}
		
		private Color frontLightsColor
		{
			// This reads only the first material. The setter writes both, so the two stay equal.
			get { return frontLightMaterialFirst.GetColor("_FrontLights"); }
			set
			{
				frontLightMaterialFirst.SetColor("_FrontLights", value);
				frontLightMaterialSecond.SetColor("_FrontLights", value);
			}
		}

		private Color backLightsColor
		{
			get { return backLightMaterialFirst.GetColor("_BackLights"); }
			set
			{
				backLightMaterialFirst.SetColor("_BackLights", value);
				backLightMaterialSecond.SetColor("_BackLights", value);
			}
		}

		private Color frontFlaresColor
		{
			get { return rlFlare.color; }
			set
			{
				rlFlare.color = rrFlare.color = value;
				// Pure black switches the flares off. Any other colour switches them back on,
				// which is why damage checks run after the colour steps.
				if (value == Color.black)
				{
					rlFlare.enabled = rrFlare.enabled = false;
				}
				else
				{
					rlFlare.enabled = rrFlare.enabled = true;
				}
			}
		}

		private Color backFlaresColor
		{
			get { return blFlare.color; }
			set
			{
				blFlare.color = brFlare.color = value;
				if (value == Color.black)
				{
					blFlare.enabled = brFlare.enabled = false;
				}
				else
				{
					blFlare.enabled = brFlare.enabled = true;
				}
			}
		}
		
		protected override void Start()
		{
			base.Start();

			PrepareMaterials();
			// Current and target colours both start black, so the lights stay dark until a mode
			// sets a target.
			frontLightsColor = targetFrontLightsColor = Color.black;
			backLightsColor = targetBackLightsColor = Color.black;

			if (!Manager.Get<WeatherManager>().currentWeatherInfo.hasHalosAndLights)
			{
				// A disabled component gets no FixedUpdate, so the lights stay black.
				enabled = false;
				return;
			}

			// Alarm cars stay dark until the alarm fires. Driving-light cars start fading toward
			// the static colours.
			if (!carConfig.hasAlarm && carConfig.hasDrivingLights)
			{
				targetFrontLightsColor = skeletonConfig.frontColorStatic;
				targetBackLightsColor = skeletonConfig.backColorStatic;
			}
		}

		public void PrepareMaterials()
		{
			// A material whose name contains "1", "2", "3" or "4" fills the matching field. A name
			// that contains several of these digits fills several fields.
			var materials = car.mainRenderer.materials;
			foreach (var material in materials)
			{
				material.SetInt("_HasLights", 1);
				
				if (material.name.Contains("1"))
					frontLightMaterialFirst = material;
				if (material.name.Contains("2"))
					frontLightMaterialSecond = material;
				if (material.name.Contains("3"))
					backLightMaterialFirst = material;
				if (material.name.Contains("4"))
					backLightMaterialSecond = material;
			}
		}

		private void FixedUpdate()
		{
			if (!carConfig.hasAlarm && !carConfig.hasDrivingLights)
				return;
			
			// The colours change first, so the flares of broken lights stay off after this step.
			SmoothChangeFrontLightsColor();
			SmoothChangeBackLightsColor();

			if (carConfig.hasAlarm)
			{
				UpdateWithAlarm();
			}
			else if (carConfig.hasDrivingLights)
			{
				UpdateWithDrivingLights();
			}
		}

		private void UpdateWithAlarm()
		{
			// alarmFired is never reset, so the alarm fires at most once per component.
			if (!alarmFired && car.damages.wholeCarPercentageDamages > carConfig.startingDamages + OVERAL_DAMAGE_TO_TRIGGER_ALARM)
			{
				alarmFired = true;
				alarmEndTime = Time.time + skeletonConfig.alarmDuration;
				car.PlaySound(GameSound.CAR_ALARM);
			}

			if (alarmFired && Time.time < alarmEndTime)
			{
				AnimateAlarm();

				// On the last step before the end, targets turn black and _HasLights is cleared.
				// After that, nothing sets a target, so the lights fade out.
				if (Time.time + Time.fixedDeltaTime >= alarmEndTime)
				{
					targetFrontLightsColor = Color.black;
					targetBackLightsColor = Color.black;

					for (var i = 0; i < 4; i++)
					{
						car.mainRenderer.materials[i].SetInt("_HasLights", 0);
					}
				}
			}
		}

		private void AnimateAlarm()
		{
			// Example at speed 4: Time.time 1.1 gives 4.4, which rounds to 4 (even, lit).
			// Time.time 1.2 gives 4.8, which rounds to 5 (odd, dark).
			var isEven = Mathf.RoundToInt(Time.time * skeletonConfig.alarmColorChangeSpeed) % 2 == 0;
			if (isEven)
			{
				targetFrontLightsColor = skeletonConfig.frontColorStatic;
				targetBackLightsColor = skeletonConfig.backColorBrakes;
			}
			else
			{
				targetFrontLightsColor = Color.black;
				targetBackLightsColor = Color.black;
			}
		}

		private void UpdateWithDrivingLights()
		{
			targetFrontLightsColor = skeletonConfig.frontColorStatic;

			if (!car.isPlayer)
			{
				targetBackLightsColor = skeletonConfig.backColorStatic;
			}
			else
			{
				var torqueSign = car.wheels.motorTorque != 0f ? Mathf.Sign(car.wheels.motorTorque) : 0f;
				var forwardDirection = Vector3.Dot(car.body.velocity, car.transform.forward) > 0f;
				var triggersBrakes = car.wheels.brakeTorque > 0f;

				// The brake colour shows while braking, or while motor torque pushes against the
				// direction of travel.
				if (triggersBrakes || (forwardDirection && torqueSign < 0) || (!forwardDirection && torqueSign > 0))
				{
					targetBackLightsColor = skeletonConfig.backColorBrakes;
				}
				else
				{
					// The reversing colour shows when moving backward under negative torque, or
					// with zero torque while the player still holds an input.
					if (!forwardDirection &&
					    (torqueSign < 0 || (torqueSign == 0 && !car.playerInput.notHoldingGasAndBrake)))
					{
						targetBackLightsColor = skeletonConfig.backColorBackward;
					}
					else
					{
						targetBackLightsColor = skeletonConfig.backColorStatic;
					}
				}

				DisableLightsByDamages();
			}
		}

		private void DisableLightsByDamages()
		{
			// Each check pairs one argument pair with one flare and one material. The check runs
			// every step, because the colour steps re-enable flares.
			if (car.damages.GetDamagesFor(-1, 1) > CRASH_LIGHT_DAMAGES)
			{
				rlFlare.enabled = false;
				frontLightMaterialFirst.SetInt("_HasLights", 0);
			}

			if (car.damages.GetDamagesFor(1, 1) > CRASH_LIGHT_DAMAGES)
			{
				rrFlare.enabled = false;
				frontLightMaterialSecond.SetInt("_HasLights", 0);
			}
			
			if (car.damages.GetDamagesFor(-1, -1) > CRASH_LIGHT_DAMAGES)
			{
				blFlare.enabled = false;
				backLightMaterialFirst.SetInt("_HasLights", 0);
			}
			
			if (car.damages.GetDamagesFor(1, -1) > CRASH_LIGHT_DAMAGES)
			{
				brFlare.enabled = false;
				backLightMaterialSecond.SetInt("_HasLights", 0);
			}

		}

		private void SmoothChangeFrontLightsColor()
		{
			if (frontLightsColor != targetFrontLightsColor)
			{
				// Each step closes a fixed fraction of the remaining gap, so the colour approaches
				// its target geometrically.
				var color = Color.Lerp(frontLightsColor, targetFrontLightsColor, Time.fixedDeltaTime * skeletonConfig.colorChangeSpeed);
				frontLightsColor = color;
				frontFlaresColor = Color.Lerp(Color.black, color, skeletonConfig.flaresColorFactor);
			}
		}

		private void SmoothChangeBackLightsColor()
		{
			if (backLightsColor != targetBackLightsColor)
			{
				var color = Color.Lerp(backLightsColor, targetBackLightsColor, Time.fixedDeltaTime * skeletonConfig.colorChangeSpeed);
				backLightsColor = color;
				backFlaresColor = Color.Lerp(Color.black, color, skeletonConfig.flaresColorFactor);
			}
		}
	}
}
