/*
 * Plays levels through the Game fixture's host commands and checks the level build, the parking
 * rules, the stars and timer, coin rewards, and the failure and repair offers. Play unlocks a
 * level, reaches its start, and handles the controls screen shown on the first run. Text, Hud and
 * Player read what the HUD and the scene show. Succeed and WaitTime drive frames until an expected
 * outcome, and WaitForModel waits for data that arrives from the server in real time. Each test
 * builds a new Game in a using block, so prefs and engine state start fresh every time.
 */
using System;
using System.Collections.Generic;
using Cars;
using Maps;
using Maps.Elements;
using Maps.Schemes;
using States;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	public class LevelTests
	{
		/// <summary>Level N (the one before it finished), the first run's controls chosen, rules closed, the preview over unless kept.</summary>
		internal static void Play(Game g, int level, string controls = "scheme1Toggle", bool preview = false)
		{
			// A level opens once the one before it is marked finished.
			if (level > 1)
				PlayerPrefs.SetInt("level" + (level - 1) + "Finished", 1);
			g.ToLevel(level);
			// The controls screen appears only on the first run; the chosen toggle is set and the
			// screen closed.
			if (g.Screen().Contains("ControlSettingsState"))
				g.Do("toggle " + controls, "click returnButton");
			g.Do("click startButton");
			// With preview kept, the caller checks the level before its intro second has passed.
			if (!preview)
				g.Do("wait 1");
		}

		internal static Car Player()
		{
			// The player's car is the one on the "Player Car" layer. Array.Find returns null when
			// there is none.
			return Array.Find(Object.FindObjectsOfType<Car>(), c => c.gameObject.layer == LayerMask.NameToLayer("Player Car"));
		}

		internal static string Text(Game g, string name)
		{
			// Screen lines read "text name: value", so "text spotsText: 0/2" gives "0/2". The
			// result is null when the element isn't shown.
			string line = g.Do("screen").Find(l => l.StartsWith("text " + name + ": "));
			return line == null ? null : line.Substring(line.IndexOf(": ") + 2);
		}

		/// <summary>
		/// Looked up on each access rather than kept.
		/// </summary>
		static GameplayStateConnector Hud { get { return Object.FindObjectOfType<GameplayStateConnector>(); } }

		static void WaitTime(Game g, string time)
		{
			// Runs frames one at a time for at most 4000. The assert then reports a timeout as a
			// text mismatch.
			for (int i = 0; i < 4000 && Hud.timeText.text != time; i++)
				g.Frames(1);
			Assert.Equal(time, Hud.timeText.text);
		}

		[Fact]
		public void LevelIsBuiltFromSchemesWithRulesAndHud()
		{
			using (var g = new Game())
			{
				PlayerPrefs.SetInt("level3Finished", 1);
				// The prefab edited here is the tile of the level that ToLevel(4) then builds.
				GameObject tile = g.Get<LevelsManager>().levels[3].prefab.GetComponentInChildren<TileScheme>(true).prefab;
				var lines = new Material((Shader)null);
				foreach (string part in new[] { "road", "pavement" })
				{
					MeshFilter filter = tile.transform.Find(part).GetComponent<MeshFilter>();
					var twoParts = new Mesh();
					// With mergeSubMeshes false, the two copies stay as two submeshes. Each
					// renderer gets a second material to match, so the level's combined mesh must
					// keep 2 submeshes.
					twoParts.CombineMeshes(new[] { new CombineInstance { mesh = filter.sharedMesh }, new CombineInstance { mesh = filter.sharedMesh } }, false, false);
					filter.sharedMesh = twoParts;
					Renderer renderer = filter.GetComponent<Renderer>();
					renderer.sharedMaterials = new[] { renderer.sharedMaterials[0], lines };
				}
				g.ToLevel(4);
				Assert.Equal(2, GameObject.Find("Combined Mesh").GetComponent<MeshFilter>().sharedMesh.subMeshCount);
				Assert.Contains("states: GameplayState > DisplayRulesState > ControlSettingsState", g.Screen());
				// The schemes are used up by the build, leaving only the objects they placed.
				Assert.Empty(Object.FindObjectsOfType<Scheme>());
				Assert.Equal(2, Object.FindObjectsOfType<TargetPlaceController>().Length);
				Assert.NotNull(Player());
				g.Do("click returnButton");
				string rules = g.Screen();
				Assert.Contains("DO NOT SCRATCH THE CAR", rules);
				Assert.Contains("PARK IN EVERY PLACE IN ORDER", rules);
				Assert.DoesNotContain("PARK THE CAR", rules);
				Assert.DoesNotContain("PARK BEFORE", rules);
				g.Do("click startButton");
				Assert.Contains("states: GameplayState", g.Screen());
				Assert.Equal("0/2", Text(g, "spotsText"));
				Assert.Null(Text(g, "timeText"));
				Assert.True(Hud.healthTransform.gameObject.activeSelf);
				var seen = new HashSet<bool>();
				// Restarts the level until weather with and without halos has been seen, up to 60
				// times. Each round checks the printed halo count and the night vignette.
				for (int i = 0; i < 60 && seen.Count < 2; i++)
				{
					var weather = g.Get<WeatherManager>().currentWeatherInfo;
					seen.Add(weather.hasHalosAndLights);
					Assert.Contains("level Level4: weather " + weather.type + ", halos on " + (weather.hasHalosAndLights ? "3/3" : "0/3"), g.Screen());
					Assert.Equal(weather.hasNightVignette, Hud.nightVignetteEnabled);
					g.Do("click pauseButton", "click restartButton", "wait 1", "click startButton");
				}
				Assert.Equal(2, seen.Count);
			}
		}

		[Fact]
		public void PlacesCountInOrderOnlyWhenStoppedAligned()
		{
			using (var g = new Game())
			{
				Play(g, 4);
				var places = new List<TargetPlaceController>(Object.FindObjectsOfType<TargetPlaceController>());
				// After sorting by targetPlaceOrder, places[0] is the place to park in first.
				places.Sort((a, b) => a.targetPlaceOrder.CompareTo(b.targetPlaceOrder));
				Car car = Player();
				// Puts the car on a place with a yaw offset and a speed, fires the trigger by
				// message, and runs 3 frames for the check.
				void Put(TargetPlaceController place, float yaw, float speed)
				{
					car.transform.position = place.transform.position;
					car.transform.rotation = place.transform.rotation * Quaternion.AngleAxis(yaw, Vector3.up);
					car.body.velocity = car.transform.forward * speed;
					place.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
					g.Frames(3);
				}
				g.Do("wait 3");
				// DeltaAngle maps the arrow's z angle into -180..180 before the range check.
				Assert.InRange(Mathf.DeltaAngle(0f, Hud.directionArrow.eulerAngles.z), -12f, -7f);
				Assert.True(places[0].pulsingParticleSystem.gameObject.activeSelf);
				Assert.False(places[1].pulsingParticleSystem.gameObject.activeSelf);
				// Wrong order, 45 degrees off, and moving at 5 are each rejected.
				Put(places[1], 0f, 0f);
				Put(places[0], 45f, 0f);
				Put(places[0], 0f, 5f);
				Assert.False(places[0].targetPlaceApplied || places[1].targetPlaceApplied);
				Assert.Equal("0/2", Text(g, "spotsText"));
				// A car turned 180 degrees still counts, which lights the next place.
				Put(places[0], 180f, 0f);
				Assert.True(places[0].targetPlaceApplied);
				Assert.True(places[1].pulsingParticleSystem.gameObject.activeSelf);
				Assert.Equal("1/2", Text(g, "spotsText"));
				// Moving the car there without firing the trigger does not count.
				car.transform.position = places[1].transform.position;
				g.Frames(3);
				Assert.False(places[1].targetPlaceApplied);
				// The host's park command completes the place. The state changes only one second
				// later.
				g.Do("park", "wait 3");
				Assert.Equal("2/2", Text(g, "spotsText"));
				Assert.Equal("GameplayState", g.State);
				g.Do("wait 1");
				Assert.Equal("SuccessState", g.State);
			}
		}

		static void Succeed(Game g, int places = 1)
		{
			// Parks once for each place, then waits for SuccessState.
			for (int i = 0; i < places; i++)
				g.Do("park");
			g.Do("wait 4");
			Assert.Equal("SuccessState", g.State);
		}

		[Fact]
		public void SuccessPaysCoinsOnlyForBetterStarsAndSavesThem()
		{
			using (var g = new Game())
			{
				// A best of 1 star is kept, and this run earns 3.
				PlayerPrefs.SetInt("level2Stars", 1);
				Play(g, 2);
				int coins = Gameplay.PlayerData.coins;
				Succeed(g);
				int reward = g.Get<Common.Managers.ModelManager>().GetRewardForStars(2);
				// The pay equals exactly GetRewardForStars(2).
				Assert.Equal(coins + reward, Gameplay.PlayerData.coins);
				g.Do("wait 1");
				string screen = g.Screen();
				Assert.Contains("text coinsCounter: " + reward, screen);
				Assert.Contains("text star3GameObject: STAR", screen);
				Assert.Matches("text timeText: 00:2[0-9]", screen);
				Assert.Equal(3, PlayerPrefs.GetInt("level2Stars"));
				Assert.Equal(1, PlayerPrefs.GetInt("level2Finished"));
				g.Do("click restartButton", "wait 1", "click startButton", "wait 1");
				Assert.Equal("GameplayState", g.State);
				// Ten seconds and a hit cost stars, so this success pays nothing, shows no star
				// counters and keeps the best of 3.
				g.Do("wait 10", "hit 5 0 1", "wait 2");
				Succeed(g);
				Assert.Equal(coins + reward, Gameplay.PlayerData.coins);
				screen = g.Screen();
				Assert.DoesNotContain("coinsCounter", screen);
				Assert.DoesNotContain("star3GameObject", screen);
				Assert.DoesNotContain("star2GameObject", screen);
				Assert.Equal(3, PlayerPrefs.GetInt("level2Stars"));
			}
		}

		static void WaitForModel(Game g)
		{
			// Polls every 10 ms, up to 500 times, until the popups list arrives, and returns
			// quietly if it doesn't.
			for (int i = 0; i < 500 && g.Get<Common.Managers.ModelManager>().popupsAfterSuccess.Count == 0; i++)
			{
				System.Threading.Thread.Sleep(10);
				g.Frames(1);
			}
		}

		[Fact]
		public void SuccessLeadsOnWithPopupRateReminderAndLeaderboard()
		{
			using (var g = new Game())
			{
				WaitForModel(g);
				Play(g, 2);
				// After level 2 comes the garage with a popup and level 3 chosen; after level 3
				// comes the rate reminder; after level 5 comes the level grid.
				Succeed(g);
				Assert.DoesNotContain("button leaderboardButton", g.Screen());
				g.Do("click nextLevelButton", "wait 2");
				Assert.Contains("states: GarageState > DidYouKnowPopupState", g.Screen());
				Assert.Equal(3, g.Get<LevelsManager>().currentChoosedLevelNo);
			}
			using (var g = new Game())
			{
				WaitForModel(g);
				Play(g, 3);
				Succeed(g);
				g.Do("click nextLevelButton");
				Assert.Contains("states: SuccessState > RateUsState", g.Screen());
				g.Do("click backButton", "wait 2");
				Assert.Equal("GarageState", g.State);
				Assert.Equal(4, g.Get<LevelsManager>().currentChoosedLevelNo);
			}
			using (var g = new Game())
			{
				Play(g, 5);
				Succeed(g);
				g.Do("click nextLevelButton", "wait 1");
				Assert.Equal("ChooseLevelState", g.State);
			}
		}

		static int Price(string id) { return Common.Managers.Manager.Get<Gameplay.ShopManager>().GetPrice(id); }

		[Fact]
		public void ScratchFailsThenRepairWithCoinsResumesTheLevel()
		{
			using (var g = new Game())
			{
				Play(g, 4);
				Car car = Player();
				// The hit scratches the car, but the state moves on only after a wait.
				g.Do("hit 5 1 1");
				Assert.Equal("GameplayState", g.State);
				g.Do("wait 1");
				string screen = g.Screen();
				Assert.Contains("states: FailureState", screen);
				Assert.Contains("text failureTitleText: CAR SCRATCHED!", screen);
				Assert.Contains("text buyText: REPAIR", screen);
				int price = Price(Gameplay.ShopItems.GetIdForRenewHealth());
				Assert.Contains("text priceText: " + price, screen);
				Assert.Contains("button skipButton", screen);
				// The chained assignment sets 1000 coins and keeps that number for the check
				// below.
				int coins = Gameplay.PlayerData.coins = 1000;
				Vector3 at = car.transform.position;
				g.Do("click buyButton", "wait 1");
				Assert.Equal("GameplayState", g.State);
				Assert.Equal(coins - price, Gameplay.PlayerData.coins);
				Assert.Equal(0f, car.damages.wholeCarPercentageDamages);
				// Repairing keeps the car where it was and clears all damage, but level 4 then
				// earns only 1 star.
				Assert.Equal(at, car.transform.position);
				Assert.False(Hud.star2.gameObject.activeSelf || Hud.star3.gameObject.activeSelf);
				Succeed(g, 2);
				Assert.Equal(1, PlayerPrefs.GetInt("level4Stars"));
			}
		}

		[Fact]
		public void CrashAndTimeOutFailWithTheirOwnOffers()
		{
			using (var g = new Game())
			{
				WaitForModel(g);
				Play(g, 1);
				Assert.Equal(Hud.healthNormalColor, Hud.healthBarPillsImage.color);
				// Hits from changing sides until damage reaches 1, at most 8 times. i = 0..3 gives
				// (-1,-1), (1,-1), (-1,1), (1,1), and then the pattern repeats.
				for (int i = 0; i < 8 && Player().damages.wholeCarPercentageDamages < 1f; i++)
					g.Do("hit 30 " + (i % 2 * 2 - 1) + " " + (i / 2 % 2 * 2 - 1));
				Assert.Equal(Hud.healthLowColor, Hud.healthBarPillsImage.color);
				g.Do("wait 1");
				string screen = g.Screen();
				Assert.Contains("states: FailureState > IsYourCarSlowPopupState", screen);
				Assert.Contains("text failureTitleText: CAR CRASHED!", screen);
				// A crash offers no repair to buy.
				Assert.DoesNotContain("button buyButton", screen);
				g.Do("click backButton", "click restartButton", "wait 1", "click startButton", "wait 1");
				Assert.Equal("GameplayState", g.State);
				Assert.Equal(0f, Player().damages.wholeCarPercentageDamages);
			}
			using (var g = new Game())
			{
				WaitForModel(g);
				Play(g, 2);
				Car car = Player();
				Vector3 start = car.transform.position;
				// Moves the car off its start so that renewing the time visibly puts it back.
				car.transform.position += Vector3.forward * 10f;
				WaitTime(g, "00:01");
				Assert.Equal("GameplayState", g.State);
				g.Do("wait 2.5");
				string screen = g.Screen();
				Assert.Contains("states: FailureState > DidYouKnowPopupState", screen);
				Assert.Contains("text failureTitleText: OUT OF TIME!", screen);
				Assert.Contains("text buyText: RENEW TIME", screen);
				Assert.Contains("text priceText: " + Price(Gameplay.ShopItems.GetIdForRenewTime()), screen);
				Gameplay.PlayerData.coins = 1000;
				// Back closes the popup first, then buy renews the time: the car returns to its
				// start and the timer shows 00:29.
				g.Do("click backButton", "click buyButton");
				Assert.Equal("GameplayState", g.State);
				Assert.Equal(start, car.transform.position);
				Assert.Equal("00:29", Hud.timeText.text);
			}
		}

		[Fact]
		public void TooFewCoinsAskForCoinsAndSkipOpensTheNextLevel()
		{
			using (var g = new Game())
			{
				Play(g, 4);
				g.Do("hit 5 1 1", "wait 1");
				Gameplay.PlayerData.coins = 0;
				// With 0 coins, both buying and skipping lead to AddCoinsState.
				g.Do("click buyButton");
				Assert.Contains("states: FailureState > AddCoinsState", g.Screen());
				Assert.Contains("NOT ENOUGH COINS", g.Screen());
				g.Do("click backButton", "click skipButton");
				Assert.Contains("states: FailureState > AddCoinsState", g.Screen());
				g.Do("click backButton");
				int price = Price(Gameplay.ShopItems.GetIdForSkipLevel());
				// Skipping costs its price, so 5 coins remain, and level 5 opens in the garage.
				Gameplay.PlayerData.coins = price + 5;
				g.Do("click skipButton", "wait 1");
				Assert.Equal(5, Gameplay.PlayerData.coins);
				Assert.Equal("GarageState", g.State);
				Assert.Equal(5, g.Get<LevelsManager>().currentChoosedLevelNo);
				Assert.Equal(LevelsManager.LevelState.AVAIBLE, g.Get<LevelsManager>().GetStateFor(g.Get<LevelsManager>().GetConfigWithNo(5)));
			}
		}

		[Fact]
		public void StarsBumpThenBreakAsTimePassesOrTheCarIsHit()
		{
			using (var g = new Game())
			{
				Play(g, 2);
				g.Do("wait 5");
				Assert.Matches("00:2[45]", Hud.timeText.text);
				// Stars bump one second before they break: star 3 at 00:21 and gone at 00:20, star
				// 2 at 00:11 and gone at 00:10. Frames(2) lets the deactivation happen.
				WaitTime(g, "00:21");
				Assert.True(Hud.star3.gameObject.activeSelf && Hud.star3.GetBool("Bump"));
				Assert.False(Hud.star2.GetBool("Bump"));
				WaitTime(g, "00:20");
				g.Frames(2);
				Assert.False(Hud.star3.gameObject.activeSelf);
				WaitTime(g, "00:11");
				Assert.True(Hud.star2.gameObject.activeSelf && Hud.star2.GetBool("Bump"));
				WaitTime(g, "00:10");
				g.Frames(2);
				Assert.False(Hud.star2.gameObject.activeSelf);
				Assert.True(Hud.star1.gameObject.activeSelf);
				Assert.Contains("states: GameplayState", g.Screen());
			}
			using (var g = new Game())
			{
				Play(g, 2);
				// The first hit breaks star 3 and a second right after spares star 2. After a
				// one-second wait, a further hit breaks star 2 and the level goes on.
				g.Do("hit 5 0 1");
				Assert.False(Hud.star3.gameObject.activeSelf);
				g.Do("hit 5 0 1");
				Assert.True(Hud.star2.gameObject.activeSelf);
				g.Do("wait 1", "hit 5 0 1");
				Assert.False(Hud.star2.gameObject.activeSelf);
				Assert.Equal("GameplayState", g.State);
			}
			using (var g = new Game())
			{
				Play(g, 1);
				g.Do("hit 5 0 1");
				Succeed(g);
				Assert.Equal(2, PlayerPrefs.GetInt("level1Stars"));
				// The "car" command prints the car's line, which names the 2-star success.
				Assert.Contains("SUCCESS_2STAR", string.Join("\n", g.Do("wait 1", "car")));
			}
		}

		[Fact]
		public void HudShowsDamageAndEachStartOfAStateHasAFreshStateAndUI()
		{
			using (var g = new Game())
			{
				Play(g, 1);
				Assert.Contains("health bar: 1.00", g.Screen());
				// A hit of 12 lowers health from 1.00 to 0.88 and breaks a star. A restart brings
				// the star back.
				g.Do("hit 12 -1 2");
				Assert.False(Hud.star3.gameObject.activeSelf);
				string hud = g.Screen();
				Assert.Contains("health bar: 0.88", hud);
				Assert.Contains("text destroyedStarPrefab: BROKEN STAR", hud);
				g.Do("click pauseButton", "click restartButton", "wait 1", "click startButton", "wait 1");
				Assert.True(Hud.star3.gameObject.activeSelf);
				Succeed(g);
				g.Do("click nextLevelButton", "wait 2", "click playButton", "wait 1");
				string rules = g.Screen();
				// Level 2's rules show the time limit and not the plain parking rule.
				Assert.Contains("PARK BEFORE THE TIME RUNS OUT", rules);
				Assert.DoesNotContain("PARK THE CAR", rules);
			}
		}
	}
}
