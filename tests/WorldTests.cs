/*
 * Checks how the world behaves during play and how scene-wide pieces work. This covers ads and the
 * rewarded-ad waterfall, traffic spawning and clean-up, car alarms, level elements such as the
 * despawner, checkpoint, hole, zones and road block, the test level and the upgrade test panel. It
 * also covers decorations, button animations, orientation, managers that survive scene loads, and
 * UI outline and animator state behaviours. Play boots a Game, marks the previous level finished
 * and the controls chosen, can edit the level prefab's LevelConfigBehaviour, and starts the level.
 * The other helpers find cars and elements and name NPC cars the way the host's commands expect.
 * Several tests use reflection on private fields to force states the public calls don't offer,
 * such as an ad network with nothing to show.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cars;
using Common.Managers;
using Common.Waterfall;
using Gameplay;
using Heyzap;
using Maps;
using Maps.Elements;
using States;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class WorldTests
	{
		// The ad network has no rewarded ad to give.
		static void NoRewardedAd()
		{
			// Both fields are private: the static ad instance is read first, then its available
			// flag is cleared on that instance.
			object ad = typeof(HZIncentivizedAd).GetField("ad", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			ad.GetType().GetField("available", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ad, false);
		}

		// Level n under way: the level before it finished, the controls chosen, the rules read.
		static Game Play(int level, Action<LevelConfigBehaviour> rules = null)
		{
			var game = new Game();
			// The key is built from the previous level's number, so Play(5) sets level4Finished.
			PlayerPrefs.SetInt("level" + (level - 1) + "Finished", 1);
			PlayerPrefs.SetInt("controlsSetted", 1);
			if (rules != null)
				rules(game.Get<LevelsManager>().levels[level - 1].prefab.GetComponent<LevelConfigBehaviour>());
			game.ToLevel(level);
			game.Do("click startButton");
			return game;
		}

		static Car[] Cars(Component under = null)
		{
			// With no component given, every car in the scene is returned; otherwise only the cars
			// under it, such as those a spawner holds.
			return under == null ? UnityEngine.Object.FindObjectsOfType<Car>() : under.GetComponentsInChildren<Car>();
		}

		static Car Player { get { return Array.Find(Cars(), c => c.isPlayer); } }

		// The name the host's commands know the car by.
		static string HostName(Car car)
		{
			// Only cars whose name starts with NPCCar are numbered, from 1 in FindObjectsOfType
			// order; a car not among them gets NPCCar#0, since IndexOf gives -1.
			Car[] npcs = Array.FindAll(Cars(), c => c.name.StartsWith("NPCCar"));
			return "NPCCar#" + (Array.IndexOf(npcs, car) + 1);
		}

		static T Element<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }

		[Fact]
		public void InterstitialsShowOnTheModelsStatesWithTheGlobalBanner()
		{
			using (var game = Play(1))
			{
				// Waits up to 500 frames, 10 ms apart, for the downloaded model to turn
				// globalBanner on, after which parking shows the top banner.
				for (int i = 0; i < 500 && !game.Get<ModelManager>().globalBanner; i++)
				{
					System.Threading.Thread.Sleep(10);
					game.Frames(1);
				}
				Assert.Contains("ad: banner loaded top default", game.Do("park", "wait 4"));
				Assert.Equal("SuccessState", game.State);
				// No interstitial shows the moment success is reached; two seconds later exactly
				// one shows, tagged success.
				Assert.False(game.Printed("ad: interstitial show"));
				game.Do("wait 2");
				Assert.Single(game.lines.FindAll(l => l == "ad: interstitial show Cars.success"));
				// With globalBanner turned off, restarting destroys the banner.
				game.Get<ModelManager>().globalBanner = false;
				Assert.Contains("ad: banner destroy", game.Do("click restartButton"));
				bool shown = false;
				// A new ad manager on a fresh object must still run the callback when asked for
				// the title ad.
				new GameObject("HeyzapManager").AddComponent<HeyzapManager>();
				game.Get<HeyzapManager>().TryToShowAdWithTag("title", () => shown = true);
				Assert.True(shown);
			}
		}

		[Fact]
		public void RewardedAdPaysCoinsAndTheWaterfallFallsThroughItsSteps()
		{
			using (var game = new Game())
			{
				game.Do("wait 9", "click playButton");
				// Two nextCarButton clicks reach a car the player can't afford, so buyCarButton
				// opens AddCoinsState.
				game.Do("click " + game.LevelButton(1), "click nextCarButton", "click nextCarButton", "click buyCarButton");
				Assert.Equal("AddCoinsState", game.State);
				game.Do("click watchAdButton");
				// One watched ad adds 50 coins, taking the balance from 100 to 150.
				Assert.Equal(150, PlayerData.coins);
				NoRewardedAd();
				// With no rewarded ad, every waterfall step fails: the failure is logged, coins
				// stay at 150 and the waiting overlay is not left on screen.
				game.Do("click watchAdButton");
				Assert.Equal(150, PlayerData.coins);
				Assert.True(game.Printed("No step of the waterfall could show the REWARDED ad addcoins"));
				Assert.DoesNotContain("text waitingOverlayGameObject", game.Screen());
				// A step that shows an interstitial in place of a rewarded ad is appended to the
				// private steps list; with the rewarded ad still unavailable, that step is reached
				// and pays the same 50 coins.
				var steps = (List<IAdWaterfallStep>)typeof(AdWaterfall).GetField("steps", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AdWaterfall.get);
				steps.Add(new HeyzapAdWaterfallStep(HeyzapAdWaterfallStep.Mode.SHOW_INTERSTITIALS_INSTEAD_OF_REWARDED));
				NoRewardedAd();
				Assert.Contains("ad: interstitial show Cars.addcoins", game.Do("click watchAdButton"));
				Assert.Equal(200, PlayerData.coins);
			}
		}

		[Fact]
		public void TrafficDrivesOffUpToItsLimitAndWrecksOutOfSightAreDisposedOf()
		{
			using (var game = Play(5))
			{
				// One spawner starts stopped; the SimplifiedPhysicsParent child is removed from
				// its prepared cars, and every car it then spawns must have angularDrag 0.1.
				CarSpawner spawner = Array.Find(UnityEngine.Object.FindObjectsOfType<CarSpawner>(), s => !s.startStopped);
				CarSpawner stopped = Array.Find(UnityEngine.Object.FindObjectsOfType<CarSpawner>(), s => s.startStopped);
				foreach (Car prepared in stopped.carsToSpawn)
					UnityEngine.Object.Destroy(prepared.transform.Find("SimplifiedPhysicsParent").gameObject);
				game.Do("wait 12");
				Assert.NotEmpty(Cars(stopped));
				Assert.All(Cars(stopped), c => Assert.Equal(0.1f, c.body.angularDrag));
				Car[] traffic = Cars(spawner);
				// The running spawner holds three cars, each driving along its forward axis at 9.5
				// to 12.5.
				Assert.Equal(3, traffic.Length);
				foreach (Car car in traffic)
					Assert.InRange(Vector3.Dot(car.body.velocity, spawner.transform.forward), 9.5f, 12.5f);
				Car wreck = traffic[0], whole = traffic[1];
				Assert.True(wreck.transform.Find("SimplifiedPhysicsParent").gameObject.activeSelf);
				// A hit damages the first car past 5% and turns off its SimplifiedPhysicsParent
				// child, while the car itself still exists.
				game.Do("hit 20 0 2 " + HostName(wreck), "frames 1");
				Assert.True(wreck.damages.wholeCarPercentageDamages > 0.05f);
				Assert.False(wreck.transform.Find("SimplifiedPhysicsParent").gameObject.activeSelf);
				Assert.True(wreck);
				// Both cars are moved to the same far-off spot; two frames later only the damaged
				// one is gone.
				wreck.transform.position = whole.transform.position = new Vector3(-10f, 0f, -100f);
				game.Do("frames 2");
				Assert.False(wreck);
				Assert.True(whole);
				// Twelve more seconds later the spawner holds two cars.
				game.Do("wait 12");
				Assert.Equal(2, Cars(spawner).Length);
			}
		}

		[Fact]
		public void ParkedCarWithAnAlarmFlashesAndHowlsWhenHitAtNight()
		{
			using (var game = Play(5))
			{
				Car parked = null;
				// Restarts up to 60 times until some car with an alarm has its lights on.
				for (int i = 0; i < 60 && (parked = Array.Find(Cars(), c => c.carConfig.hasAlarm && c.lights.enabled)) == null; i++)
					game.Do("click pauseButton", "click restartButton", "wait 1", "click startButton");
				LensFlare flare = parked.lights.rlFlare;
				Color before = flare.color;
				// Waiting alone neither sets CAR_ALARM nor changes the flare color.
				Assert.DoesNotContain("CAR_ALARM", string.Join("\n", game.Do("wait 1", "car " + HostName(parked))));
				Assert.Equal(before, flare.color);
				// A hit on the parked car switches the alarm on.
				Assert.Contains("CAR_ALARM", string.Join("\n", game.Do("hit 10 0 2 " + HostName(parked), "car " + HostName(parked))));
				// Counts how often the red channel changes direction over 60 frames. rise keeps
				// the last non-zero step, so frames with no change don't reset it, and two or more
				// turns show the flare pulsing.
				int turns = 0;
				float last = flare.color.r, rise = 0f;
				for (int i = 0; i < 60; i++)
				{
					game.Frames(1);
					if ((flare.color.r - last) * rise < 0f)
						turns++;
					rise = flare.color.r == last ? rise : flare.color.r - last;
					last = flare.color.r;
				}
				Assert.True(turns >= 2);
				// Ten seconds on, the flare is dark and the car has not moved.
				game.Do("wait 10");
				Assert.True(flare.color.r < 0.01f);
				Assert.Equal(Vector3.zero, parked.body.velocity);
			}
		}

		[Fact]
		public void DespawnerTakesAwayOtherCarsButNotThePlayers()
		{
			using (var game = Play(5))
			{
				Car parked = Array.Find(Cars(), c => !c.isPlayer);
				// The NPC car enters the despawner, then the player does (no name given); only the
				// NPC car is removed.
				game.Do("enter Despawner " + HostName(parked), "enter Despawner");
				Assert.False(parked);
				Assert.True(Player);
			}
		}

		[Fact]
		public void RenewedTimeResumesAtTheLastCheckpoint()
		{
			// The level is played with timePassedToDie set, and the player is given 500 coins for
			// the buy below.
			using (var game = Play(5, r => r.timePassedToDie = true))
			{
				PlayerData.coins = 500;
				Vector3 checkpoint = Element<Checkpoint>().transform.position;
				Player.transform.position = checkpoint;
				// After the checkpoint is entered the car is moved away. Sixty-one seconds later
				// closeButton and then buyButton resume play, and the car must be back at the
				// checkpoint, not where it was left.
				game.Do("enter Checkpoint");
				Player.transform.position = new Vector3(3f, 0f, 50f);
				game.Do("wait 61", "click closeButton", "click buyButton");
				Assert.Equal("GameplayState", game.State);
				Assert.Equal(checkpoint, Player.transform.position);
			}
		}

		[Fact]
		public void HolePullsTheCarInAndWrecksIt()
		{
			using (var game = Play(5))
			{
				Car car = Player;
				Car parked = Array.Find(Cars(), c => !c.isPlayer);
				// An NPC car enters the hole and then the despawner before the player enters the
				// hole.
				game.Do("enter Hole " + HostName(parked), "enter Despawner " + HostName(parked), "frames 2", "enter Hole");
				// The player's car is fully damaged and moving almost straight toward the hole,
				// with the dot product of the two directions above 0.99.
				Assert.Equal(1f, car.damages.wholeCarPercentageDamages);
				Vector3 towards = (Element<Hole>().transform.position - car.transform.position).normalized;
				Assert.True(Vector3.Dot(car.body.velocity.normalized, towards) > 0.99f);
				// The failure screen reads CAR CRASHED! after 1.5 seconds.
				Assert.Contains("text failureTitleText: CAR CRASHED!", game.Do("wait 1.5", "screen"));
			}
		}

		[Fact]
		public void ZonesActOnFastCarsAndRoadBlocksOpenForTrafficOnly()
		{
			using (var game = Play(5))
			{
				Rigidbody body = Player.body;
				// At speed 5 both zones leave the car alone: no spin and at most 0.001 lost. At 10
				// the slide zone spins it about y and the slow-down zone takes off between 0.001
				// and 1.
				body.velocity = new Vector3(0f, 0f, 5f);
				game.Do("enter SlideZone", "enter SlowDownZone");
				Assert.Equal(Vector3.zero, body.angularVelocity);
				Assert.InRange(body.velocity.z, 4.999f, 5f);
				body.velocity = new Vector3(0f, 0f, 10f);
				game.Do("enter SlideZone", "enter SlowDownZone");
				Assert.NotEqual(0f, body.angularVelocity.y);
				Assert.InRange(body.velocity.z, 9f, 9.999f);
				Animator gate = Element<RoadBlockArea>().animator;
				Car parked = Array.Find(Cars(), c => !c.isPlayer);
				// The player entering leaves the gate shut; an NPC car opens it, and its exit,
				// sent straight to the area, shuts it again.
				game.Do("enter RoadBlock");
				Assert.False(gate.GetBool("opened"));
				game.Do("enter RoadBlock " + HostName(parked));
				Assert.True(gate.GetBool("opened"));
				Element<RoadBlockArea>().SendMessage("OnTriggerExit", parked.GetComponent<Collider>());
				Assert.False(gate.GetBool("opened"));
			}
		}

		[Fact]
		public void TestLevelShowsWithItsOwnWeatherAndHalos()
		{
			using (var game = new Game(testLevel: true))
			{
				// The test level runs with NIGHT weather and both halos on, and no
				// StartTestGameForMinelix is left in the scene.
				Assert.Contains("level TestLevel: weather NIGHT, halos on 2/2", game.Do("wait 1", "screen"));
				Assert.Null(UnityEngine.Object.FindObjectOfType<StartTestGameForMinelix>());
			}
		}

		[Fact]
		public void UpgradePanelRebuildsTheCarAndPutsItBackAtTheStart()
		{
			using (var game = Play(1))
			{
				Car car = Player;
				// The panel starts hidden; showing it and clicking its button puts a PLAY label on
				// screen.
				TestUpgradesAreaController panel = UnityEngine.Object.FindObjectOfType<GameplayStateConnector>().testUpgradesController;
				Assert.False(panel.gameObject.activeSelf);
				Assert.Contains("text label: PLAY", game.Do("show testUpgradesController", "click testUpgradesButton", "screen"));
				// The speed slider at 0.5 shows SPEED 4 and the visual slider at 0.4 shows VISUAL
				// 1.
				List<string> screen = game.Do("slide speedSlider 0.5", "slide visualSlider 0.4", "slide controlabilitySlider 1", "screen");
				Assert.Contains("text speedText: SPEED 4", screen);
				Assert.Contains("text visualText: VISUAL 1", screen);
				car.transform.position = new Vector3(4f, 0f, 9f);
				car.body.velocity = new Vector3(0f, 0f, 3f);
				// A hit before apply leaves the car's x at 4, so only applyButton moves it.
				game.Do("hit 8 0 2");
				Assert.Equal(4f, car.transform.position.x);
				// Apply puts the car back at the origin, still and undamaged.
				game.Do("click applyButton");
				Assert.Equal(Vector3.zero, car.transform.position);
				Assert.Equal(Vector3.zero, car.body.velocity);
				Assert.Equal(0f, car.damages.wholeCarPercentageDamages);
				// maxSpeed for speed 4 of 7 is Lerp(100, 160, 4/7), about 134.286.
				Assert.Equal(Mathf.Lerp(100f, 160f, 4f / 7f), car.carConfig.maxSpeed, 3);
				// Controlability 1 gives rear-left sideways stiffness 2; setting it to 0 and
				// applying again gives 1.
				Assert.Equal(2f, car.wheels.blWheel.sidewaysFriction.stiffness);
				Assert.Equal(game.Get<WeatherManager>().currentWeatherInfo.hasHalosAndLights, car.lights.enabled);
				// The Speed1 parts show and the Speed2 parts stay hidden.
				foreach (Transform part in car.transform.FindChildrenRecursively("Speed1"))
					Assert.True(part.gameObject.activeSelf);
				foreach (Transform part in car.transform.FindChildrenRecursively("Speed2"))
					Assert.False(part.gameObject.activeSelf);
				game.Do("slide controlabilitySlider 0", "click applyButton");
				Assert.Equal(1f, car.wheels.blWheel.sidewaysFriction.stiffness);
			}
		}

		[Fact]
		public void SceneDecorationsScrollCircleAndDress()
		{
			using (var game = new Game())
			{
				Material background = GameObject.Find("Background").GetComponent<Renderer>().material;
				game.Do("frames 6");
				// The background texture offset moves 0.5 per second of Time.time on both axes.
				Assert.Equal(new Vector2(Time.time * 0.5f, Time.time * 0.5f), background.mainTextureOffset);
				PlayerPrefs.SetInt("controlsSetted", 1);
				game.ToLevel(1);
				game.Do("click startButton");
				Transform birds = GameObject.Find("Birds").transform;
				float yaw = birds.eulerAngles.y;
				game.Do("frames 6");
				// Six frames turn the birds by 2 degrees.
				Assert.Equal(2f, Mathf.DeltaAngle(yaw, birds.eulerAngles.y), 3);
				Material[] sign = GameObject.Find("Sign").GetComponent<Renderer>().sharedMaterials;
				// The sign keeps its front and back materials in that order once the instance
				// suffix is removed.
				Assert.Equal(new[] { "signFront", "signBack" }, Array.ConvertAll(sign, m => m.name.Replace(" (Instance)", "")));
				foreach (Material paint in Player.mainRenderer.sharedMaterials)
					Assert.Equal("sedanTexture", paint.mainTexture.name);
			}
		}

		static bool Playing(string clip)
		{
			// True when any playing AudioSource has a clip with that name.
			return Array.Exists(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == clip);
		}

		[Fact]
		public void HeldButtonsAnimateAndLevelButtonsSwellOncePressed()
		{
			using (var game = new Game())
			{
				game.Do("wait 9", "click playButton");
				Transform level = GameObject.Find("availableLevel").transform;
				// blockedLevel is made unclickable, so pressing it leaves its scale at 1;
				// availableLevel, pressed again after its release, ends at 1.1.
				GameObject.Find("blockedLevel").GetComponent<UnityEngine.UI.Button>().interactable = false;
				game.Do("press availableLevel", "release availableLevel", "press availableLevel", "press blockedLevel");
				Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), level.localScale);
				Assert.Equal(new Vector3(1f, 1f, 1f), GameObject.Find("blockedLevel").transform.localScale);
			}
			using (var game = Play(1))
			{
				// The go button's animator has pressed set only while the button is held.
				Animator go = UnityEngine.Object.FindObjectOfType<GameplayStateConnector>().goButton.GetComponent<Animator>();
				game.Do("press goButton");
				Assert.True(go.GetBool("pressed"));
				game.Do("release goButton");
				Assert.False(go.GetBool("pressed"));
				game.Do("park", "wait 5");
				// Parking plays the three-star success sound within five seconds.
				Assert.True(Playing("SUCCESS_3STAR"));
			}
		}

		[Fact]
		public void ManagersOutliveSceneLoadsAndKeepTheScreenLandscape()
		{
			// Orientation is set the opposite way before booting, so the asserts show the game
			// itself switching to landscape autorotation.
			Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = true;
			Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeRight = false;
			Screen.orientation = ScreenOrientation.Portrait;
			using (var game = new Game())
			{
				Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown);
				Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
				Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
				// Loading another scene replaces the Canvas, while the ModelManager can still be
				// found.
				StandIn.RegisterScene("Other", () => new GameObject("OtherRoot"));
				UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Other");
				game.Frames(2);
				Assert.NotNull(GameObject.Find("OtherRoot"));
				Assert.Null(GameObject.Find("Canvas"));
				Assert.NotNull(game.Get<ModelManager>());
			}
		}

		[Fact]
		public void OutlineRingsAndAnimatorStateBehaviours()
		{
			using (var game = new Game())
			{
				game.Do("wait 1");
				// The title's mesh as its last rebuild left it: ten shadow copies of its quad, then the quad.
				var title = UnityEngine.Object.FindObjectOfType<CircleOutline>().GetComponent<UnityEngine.UI.Text>();
				var mesh = (UnityEngine.UI.VertexHelper)typeof(UnityEngine.UI.Graphic).GetField("m_Mesh", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(title);
				var verts = new List<UIVertex>();
				mesh.GetUIVertexStream(verts);
				// 66 vertices are eleven quads of six each, the text's own quad starting at index
				// 60.
				Assert.Equal(66, verts.Count);
				for (int k = 0; k < 10; k++)
				{
					// The first four copies sit 0.5 from the quad and the other six sit 1 from it,
					// all at alpha 128, against 255 for the quad itself.
					Assert.Equal(k < 4 ? 0.5f : 1f, (verts[6 * k].position - verts[60].position).magnitude, 4);
					Assert.Equal(128, verts[6 * k].color.a);
				}
				Assert.Equal(new Vector3(-50f, -50f, 0f), verts[60].position);
				Assert.Equal(255, verts[65].color.a);
				var animator = new GameObject("animated").AddComponent<Animator>();
				animator.speed = 0.5f;
				var speed = ScriptableObject.CreateInstance<Common.Behaviours.StateMachineBehaviours.AnimatorSpeed>();
				speed.speed = 3f;
				// AnimatorSpeed sets its speed on entry and on each update, and on exit it
				// restores the speed seen on entry: 0.5 here, not the 1 set in between.
				speed.OnStateEnter(animator, default, 0);
				Assert.Equal(3f, animator.speed);
				animator.speed = 1f;
				speed.OnStateUpdate(animator, default, 0);
				Assert.Equal(3f, animator.speed);
				speed.OnStateExit(animator, default, 0);
				Assert.Equal(0.5f, animator.speed);
				// Ten entries must give more than five distinct start times, each between 0 and 1.
				var frames = new HashSet<float>();
				var random = ScriptableObject.CreateInstance<Common.Behaviours.StateMachineBehaviours.RandomFrameOnStart>();
				for (int i = 0; i < 10; i++)
				{
					random.OnStateEnter(animator, default, 0);
					// The stand-in keeps the forced state time without showing it.
					frames.Add((float)typeof(Animator).GetField("stateTime", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(animator));
				}
				Assert.True(frames.Count > 5);
				Assert.All(frames, t => Assert.InRange(t, 0f, 1f));
			}
		}
	}
}
