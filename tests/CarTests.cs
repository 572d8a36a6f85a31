/*
 * Tests that start play through Play and Player from LevelTests and drive it with Game command
 * strings such as press, axis, drag, tilt, hit, slip and wait. They check the player car's wheel
 * torques, gears, steering schemes, lights, damage, skidmarks and camera rig, and the weather's
 * render settings. Each test builds its own Game in a using block, and the helpers set the car's
 * speed or read its state between commands.
 */
using Cars;
using Cars.Camera;
using Maps;
using UnityEngine;
using Xunit;
using static Tests.LevelTests;

namespace Tests
{
	public class CarTests
	{
		/// <summary>
		/// Sets the body's velocity along the car's current forward axis, so a negative value rolls
		/// it backwards, then runs frames (three by default) before the caller asserts.
		/// </summary>
		static void Speed(Game g, Car car, float metresPerSecond, int frames = 3)
		{
			car.body.velocity = car.transform.forward * metresPerSecond;
			g.Frames(frames);
		}

		[Fact]
		public void ButtonsAndKeysDriveTheWheels()
		{
			using (var g = new Game())
			{
				Play(g, 1);
				Car car = Player();
				CarWheels w = car.wheels;
				g.Do("press goButton");
				Assert.True(w.blWheel.motorTorque > 0f && w.rlWheel.motorTorque == 0f && w.brakeTorque == 0f);
				g.Do("release goButton", "press brakeButton");
				// Brake at standstill reverses: motor torque turns negative and no brake torque is
				// applied.
				Assert.True(w.motorTorque < 0f && w.brakeTorque == 0f);
				Speed(g, car, 10f);
				// Moving forward at 10 m/s, the same button brakes instead, with no motor torque;
				// rlWheel brakes 1.25 times the car-level value, e.g. 100 gives 125.
				Assert.True(w.motorTorque == 0f && w.brakeTorque > 0f);
				Assert.Equal(w.brakeTorque * 1.25f, w.rlWheel.brakeTorque);
				g.Do("release brakeButton", "axis Vertical 1");
				// Forward axis while rolling backwards brakes; at standstill it drives.
				Speed(g, car, -10f);
				Assert.True(w.motorTorque == 0f && w.brakeTorque > 0f);
				Speed(g, car, 0f);
				Assert.True(w.motorTorque > 0f && w.brakeTorque == 0f);
				g.Do("axis Vertical -1", "axis Horizontal 1");
				Assert.True(w.motorTorque < 0f);
				// Full right steering puts rrWheel at carConfig.maxSteerAngle, to three decimals.
				Assert.Equal(car.carConfig.maxSteerAngle, w.rrWheel.steerAngle, 3);
				g.Do("axis Horizontal 0", "axis Vertical 0");
				Assert.True(w.motorTorque == 0f && w.steerAngle == 0f);
				AudioSource engine = car.GetComponent<AudioSource>();
				float idle = engine.pitch;
				Speed(g, car, 20f);
				Assert.True(engine.isPlaying && engine.pitch > idle);
			}
		}

		[Fact]
		public void GearsShiftUpAndDownWithRpm()
		{
			using (var g = new Game())
			{
				Play(g, 1);
				Car car = Player();
				// Order matters: each speed starts from the gear the step before left, so the list
				// checks shifts up and down, e.g. 5 m/s from gear 4 drops to 0, yet 10 m/s from 0
				// gives 1.
				foreach (var (speed, gear) in new[] { (20f, 3), (6f, 1), (40f, 4), (5f, 0), (10f, 1), (0f, 0) })
				{
					Speed(g, car, speed, 2);
					Assert.Equal(gear, car.gears.currentGearIndex);
				}
			}
		}

		[Fact]
		public void SteeringFollowsTheControlsChosen()
		{
			// Each tuple is the scheme toggle passed to Play, the input commands split on '|', the
			// command that ends them, and the steer angle expected within one degree after 0.5 s;
			// after the end command, 1.5 s must bring the wheels straight again.
			var modes = new[] { ("scheme1Toggle", "press steeringWheelArea|drag -100 -100", "release steeringWheelArea", -17.5f),
				("scheme2Toggle", "press steeringButtonRight", "release steeringButtonRight", 14f), ("scheme3Toggle", "tilt 0.5", "tilt 0", 17.5f) };
			foreach (var (controls, input, stop, steer) in modes)
				using (var g = new Game())
				{
					Play(g, 1, controls);
					CarWheels w = Player().wheels;
					g.Do(input.Split('|'));
					g.Do("wait 0.5");
					Assert.InRange(w.steerAngle, steer - 1f, steer + 1f);
					g.Do(stop, "wait 1.5");
					Assert.Equal(0f, w.steerAngle, 2);
				}
		}

		/// <summary>
		/// Darkens the expected colour toward black by flaresColorFactor before comparing, so
		/// callers pass the plain colour (factor 0.5 turns white into 0.5 grey); the summed RGB gap
		/// must stay under 0.03, and alpha is ignored.
		/// </summary>
		static void Near(Color expected, Color actual)
		{
			expected = Color.Lerp(Color.black, expected, Player().skeletonConfig.flaresColorFactor);
			Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) < 0.03f);
		}

		[Fact]
		public void LightsShowBrakesAndReverseAtNightAndBreakWithTheirCorner()
		{
			using (var g = new Game())
			{
				Play(g, 1);
				bool day = false, night = false;
				// Restarts until both weathers are seen; since day accumulates but night does not,
				// the loop can only stop on a night pass, so the level left running has lights, as
				// the checks below need.
				for (int i = 0; i < 60 && !(day && night); i++)
				{
					if (i > 0)
						g.Do("click pauseButton", "click restartButton", "wait 1", "click startButton", "wait 1");
					night = g.Get<WeatherManager>().currentWeatherInfo.hasHalosAndLights;
					day |= !night;
					Assert.Equal(night, Player().lights.enabled);
				}
				Car car = Player();
				CarLights l = car.lights;
				// Green lets the checks below tell the brake colour from white and red.
				car.skeletonConfig.backColorBrakes = Color.green;
				g.Do("wait 2");
				Assert.True(l.enabled && l.rlFlare.enabled && l.brFlare.enabled);
				Near(Color.white, l.rrFlare.color);
				Near(Color.red, l.blFlare.color);
				// Brake at standstill reverses, shown as white on brFlare; 120 frames forward at
				// 10 m/s turn the same button into a brake and brFlare goes green.
				g.Do("press brakeButton", "wait 2");
				Near(Color.white, l.brFlare.color);
				Speed(g, car, 10f, 120);
				Near(Color.green, l.brFlare.color);
				// A hit at corner −1 1 puts out rlFlare only.
				g.Do("hit 10 -1 1");
				Assert.False(l.rlFlare.enabled);
				Assert.True(l.rrFlare.enabled && l.blFlare.enabled);
			}
		}

		/// <summary>
		/// Runs the car command and returns the first line of its output that contains part.
		/// </summary>
		static string CarLine(Game g, string part)
		{
			return g.Do("car").Find(l => l.Contains(part));
		}

		[Fact]
		public void HitsDamageTheirCornerAndRaiseEffectTiersToTheExplosion()
		{
			using (var g = new Game())
			{
				Play(g, 1);
				Cars.Damages.CarDamages d = Player().damages;
				// A hit of 12 at corner 1 1 gives it 0.35 and each other corner 0.05; the
				// whole-car 0.125 matches their mean, (0.35 + 3 × 0.05) / 4.
				g.Do("hit 12 1 1");
				Assert.Equal(0.35f, d.GetDamagesFor(1, 1), 4);
				foreach (var (h, v) in new[] { (-1, 1), (-1, -1), (1, -1) })
					Assert.Equal(0.05f, d.GetDamagesFor(h, v), 4);
				Assert.Equal(0.125f, d.wholeCarPercentageDamages, 4);
				g.Do("hit 1.5 1 1", "hit 3 0 -1");
				Assert.Equal(0.1375f, d.wholeCarPercentageDamages, 4);
				Assert.Equal(0.085f, d.GetDamagesFor(1, -1), 4);
				// An obstacle tagged Not Dealing Damage leaves damage unchanged even for a hit of
				// 30.
				GameObject.Find("Obstacle").tag = "Not Dealing Damage";
				g.Do("hit 30 1 1");
				Assert.Equal(0.1375f, d.wholeCarPercentageDamages, 4);
				GameObject.Find("Obstacle").tag = "Untagged";
				Assert.Contains("effects []", CarLine(g, "effects"));
				// Hits of 22 in turn raise effects through smoke, smoke, fire and explosion; the
				// third value is the green of the first child particle system's start colour.
				var steps = new[] { ("1 1", "[smoke]", 0.762f), ("-1 -1", "[smoke]", 0.012f), ("-1 1", "[fire]", 1f), ("1 -1", "[explosion]", 1f) };
				foreach (var (at, effects, shade) in steps)
				{
					g.Do("hit 22 " + at);
					Assert.Contains("effects " + effects, CarLine(g, "effects"));
					Assert.Equal(shade, d.effectsParent.GetComponentInChildren<ParticleSystem>().startColor.g, 2);
				}
				// The explosion leaves damage at 1, plays CAR_EXPLODE and the car stops being the
				// player.
				Assert.Equal(1f, d.wholeCarPercentageDamages);
				Assert.Contains("CAR_EXPLODE", CarLine(g, "sounds"));
				Assert.False(Player().isPlayer);
			}
		}

		[Fact]
		public void SlipsLeaveSkidmarksAndScreechOncePerSlip()
		{
			using (var g = new Game())
			{
				Play(g, 1);
				Car car = Player();
				Speed(g, car, 10f);
				// A slip of 0.8 at 10 m/s makes four skidmarks, one screech and cuts speed to
				// about 6.56.
				g.Do("slip 0.8");
				Assert.Contains("skidmarks 4", CarLine(g, "skidmarks"));
				Assert.Contains("CAR_SCREECH", CarLine(g, "sounds"));
				Assert.InRange(car.body.velocity.magnitude, 6.55f, 6.57f);
				// Staying at 0.65 is the same slip: marks stay at 4 and speed is not cut again,
				// while 0.5 clears the marks.
				g.Do("slip 0.65");
				Assert.Contains("skidmarks 4", CarLine(g, "skidmarks"));
				Assert.InRange(car.body.velocity.magnitude, 6.55f, 6.57f);
				g.Do("slip 0.5");
				Assert.Contains("skidmarks 0", CarLine(g, "skidmarks"));
				// A slip of −0.8 counts as a new one and cuts speed by the same factor: 6.56 ×
				// 0.656 ≈ 4.30.
				g.Do("slip -0.8");
				Assert.Contains("skidmarks 4", CarLine(g, "skidmarks"));
				Assert.InRange(car.body.velocity.magnitude, 4.3f, 4.31f);
			}
		}

		/// <summary>
		/// True for any yaw or pitch (forward leaves the z axis) or roll (up gains x), compared
		/// exactly.
		/// </summary>
		static bool Turned(Transform t)
		{
			Vector3 f = t.localRotation * Vector3.forward, u = t.localRotation * Vector3.up;
			return f.x != 0f || f.y != 0f || u.x != 0f;
		}

		[Fact]
		public void CameraPreviewsThenFollowsTurnsByDragAndShakes()
		{
			using (var g = new Game())
			{
				Play(g, 1, preview: true);
				var rig = Object.FindObjectOfType<CameraController>();
				Car car = Player();
				// Preview places the rig 3 units to the car's right, at a yaw of 270 degrees.
				Assert.Equal(car.transform.position + car.transform.right * 3f, rig.transform.position);
				Assert.Equal(270f, rig.transform.eulerAngles.y, 1);
				g.Do("wait 4");
				Vector3 behind = rig.transform.position - car.transform.position;
				Assert.True(behind.z < -3f && Mathf.Abs(behind.x) < 0.1f && behind.y > 2f, behind.x + " " + behind.y + " " + behind.z);
				// At rest the FOV is 65 and the camera level; 20 m/s widens it to 70 and turns the
				// camera, and stopping levels it again.
				Assert.Equal(65f, rig.camera.fieldOfView, 1);
				Assert.False(Turned(rig.camera.transform));
				Speed(g, car, 20f, 30);
				Assert.Equal(70f, rig.camera.fieldOfView, 1);
				Assert.True(Turned(rig.camera.transform));
				Speed(g, car, 0f, 60);
				Assert.False(Turned(rig.camera.transform));
				g.Do("hit 10 1 1");
				Assert.True(Turned(rig.camera.transform));
				g.Do("wait 1");
				Assert.False(Turned(rig.camera.transform));
				// Dragging 160 with rotateCarButton held orbits the rig so the view from it to the
				// car has a yaw of −10 degrees, rounded to whole degrees.
				g.Do("press rotateCarButton", "drag 160 0", "wait 1");
				behind = rig.transform.position - car.transform.position;
				Assert.Equal(-10f, Mathf.Atan2(-behind.x, -behind.z) * Mathf.Rad2Deg, 0);
			}
		}

		[Fact]
		public void WeatherSetsSkyLightAndFogAndColourCurvesBlend()
		{
			using (var g = new Game())
			{
				var manager = g.Get<WeatherManager>();
				var sky = Object.FindObjectOfType<Skybox>();
				// For each type, the skybox material is named lowercase type plus Sky and is
				// shared with the Skybox component; light, ambient and fog follow the current info
				// with fog on.
				foreach (WeatherManager.WeatherType type in System.Enum.GetValues(typeof(WeatherManager.WeatherType)))
				{
					manager.SetWeather(type);
					WeatherManager.WeatherInfo info = manager.currentWeatherInfo;
					Assert.Equal(type, info.type);
					Assert.Equal(type.ToString().ToLower() + "Sky", RenderSettings.skybox.name);
					Assert.Same(RenderSettings.skybox, sky.material);
					Assert.Equal(info.directionalLightIntensity, manager.globalDirectionalLight.intensity);
					Assert.Equal(info.ambientColor, RenderSettings.ambientSkyColor);
					Assert.True(RenderSettings.fog);
					Assert.Equal(info.fogColor, RenderSettings.fogColor);
				}
				// Type 9 has no info: the weather ends as NIGHT_RAINY and a warning names the
				// type.
				manager.SetWeather((WeatherManager.WeatherType)9);
				Assert.Equal(WeatherManager.WeatherType.NIGHT_RAINY, manager.currentWeatherInfo.type);
				Assert.True(g.Printed("warn: There's no weather defined for type 9"));
				// The camera's effect blends its infos by its day time on the first frame it renders.
				var correction = Object.FindObjectOfType<WeatherColorCorrection>();
				Assert.Equal(Mathf.Lerp(correction.dayStartInfo.colorMultiply, correction.dayEndInfo.colorMultiply, correction.currentDayTime), correction.currentColorMultiply);
			}
		}
	}
}
