/*
 * Checks that a player's progress is saved across runs and reported to outside services. It covers
 * registration and login calls to the stats server, shop purchases and ownership, the downloaded
 * game model, leaderboard scores, milestone progress and the minutes-and-seconds score display.
 * Each test drives a Game harness: it steps frames, sends commands and reads the log lines printed
 * with prefixes such as server: and social:. Restart boots the start scene again on the same
 * PlayerPrefs, so a second run can be checked against what the first one saved. FinishLevel3 and
 * Reported are helpers shared by several tests: FinishLevel3 plays level 3 to success, and
 * Reported keeps only the log lines written during one action.
 */
using System;
using System.Collections.Generic;
using Common.Managers;
using Gameplay;
using Maps;
using States;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class ProgressTests
	{
		// The game started again on the same PlayerPrefs file, as a player's next run.
		static void Restart(Game game)
		{
			// Restart does not touch PlayerPrefs, so the checks after it see whatever the previous
			// run stored.
			StandIn.Reset();
			// The fresh run is registered with the same server URL the first run used, so its
			// calls show up in the same log.
			Host.MainScene.Register(Game.server.BaseUrl);
			new GameObject("StartGame").AddComponent<StartGame>();
			// Two frames let the new StartGame run before the caller goes on.
			game.Frames(2);
		}

		// Level 3, a leaderboard level, played and parked through to the success screen.
		internal static void FinishLevel3(Game game, Action<Game> onRules = null)
		{
			// Marking level 2 finished and the controls as chosen lets ToLevel go straight to
			// level 3.
			PlayerPrefs.SetInt("level2Finished", 1);
			PlayerPrefs.SetInt("controlsSetted", 1);
			game.ToLevel(3);
			// onRules runs after ToLevel and before startButton is clicked, so it can act on the
			// screen shown before the level starts.
			onRules?.Invoke(game);
			game.Do("click startButton", "wait 2", "park", "wait 4");
			Assert.Equal("SuccessState", game.State);
		}

		[Fact]
		public void FirstStartRegistersEveryStartLogsInAndPurchasesAreReported()
		{
			using (var game = new Game())
			{
				// On the first start the registration call carries the platform, the game name and
				// the player id, then a login follows and registrationTs is saved.
				Assert.True(game.WaitFor("server: POST /stats/registration platform=android gamename=cars playerId="));
				Assert.True(game.WaitFor("server: POST /stats/login") && PlayerPrefs.HasKey("registrationTs"));
				Assert.True(Get<ShopManager>().TryToBuy(ShopItems.GetIdForCar(1)));
				Assert.True(game.WaitFor("/stats/itemBought platform=android gamename=cars playerId=" + SystemInfo.deviceUniqueIdentifier + " itemid=shop.car.1 count=1"));
				// The log is cleared under its lock so the checks after Restart see only the
				// second run's lines.
				lock (game.lines) game.lines.Clear();
				Restart(game);
				Assert.True(game.WaitFor("server: POST /stats/login"));
				// The second start on the same prefs must log in again but send no second
				// registration.
				Assert.False(game.Printed("/stats/registration"));
			}
		}

		static T Get<T>() where T : Manager { return Manager.Get<T>(); }

		[Fact]
		public void ShopBuysOnlyWithEnoughCoinsAndKeepsWhatIsOwned()
		{
			using (var game = new Game())
			{
				ShopManager shop = Get<ShopManager>();
				string car = ShopItems.GetIdForCar(3), skip = ShopItems.GetIdForSkipLevel();
				// Car 3 costs 1000 and a new player has 100 coins, so the first try fails and
				// leaves both the coins and ownership unchanged.
				Assert.Equal(1000, shop.GetPrice(car));
				Assert.False(shop.TryToBuy(car));
				Assert.Equal(100, PlayerData.coins);
				Assert.False(shop.Owns(car));
				// With exactly 1000 coins the purchase goes through, leaving 0, and coinsText
				// shows the new balance at once.
				PlayerData.coins = 1000;
				Assert.True(shop.TryToBuy(car));
				Assert.Equal(0, PlayerData.coins);
				Assert.Equal("0", GameObject.Find("coinsText").GetComponent<Text>().text);
				// The skip-level price depends on the chosen level: with level 3 chosen it is 230.
				Get<LevelsManager>().currentChoosedLevelNo = 3;
				Assert.Equal(230, shop.GetPrice(skip));
				// After one frame and a restart, car 3 must load back as owned, while car 2, never
				// bought, stays unowned.
				game.Frames(1);
				Restart(game);
				Assert.True(Get<ShopManager>().Owns(car));
				Assert.False(Get<ShopManager>().Owns(ShopItems.GetIdForCar(2)));
			}
		}

		[Fact]
		public void TheDownloadedModelReplacesTheDefaultsAndRatingEndsTheReminder()
		{
			// This first run gets another base URL than the test server, so after nine seconds it
			// still holds the defaults: 20 coins for two stars, no global banner, and a rate
			// reminder at level 3 but not at 8.
			using (var game = new Game(boot: false))
			{
				Host.MainScene.Register("http://127.0.0.1:9/");
				new GameObject("StartGame").AddComponent<StartGame>();
				game.Do("wait 9");
				ModelManager model = Get<ModelManager>();
				Assert.Equal("TitleState", game.State);
				Assert.Equal(20, model.GetRewardForStars(2));
				Assert.False(model.HasToShowGlobalBanner());
				Assert.False(model.HasToShowRateReminderForLevel(8));
				Assert.True(model.HasToShowRateReminderForLevel(3));
			}
			// Polls up to 500 times, 10 ms apart, until two stars pay 100, the sign that the
			// downloaded model has replaced the defaults.
			using (var game = new Game())
			{
				ModelManager model = Get<ModelManager>();
				for (int i = 0; i < 500 && model.GetRewardForStars(2) != 100; i++)
				{
					System.Threading.Thread.Sleep(10);
					game.Frames(1);
				}
				Assert.Equal(100, model.GetRewardForStars(2));
				Assert.True(model.HasToShowGlobalBanner());
				Assert.True(model.NeedsToShowPopupAfterLevelSuccess("isyourcarslow", 4));
				Assert.False(model.NeedsToShowPopupAfterLevelSuccess("didyouknow", 4));
				Assert.True(model.NeedsToShowPopupAfterLevelFailure("youfailedbadly", 7));
				Assert.True(model.HasToShowRateReminderForLevel(8));
				Assert.False(model.HasToShowRateReminderForLevel(4));
				// RatedAlready must outlive a restart: afterwards level 8 no longer asks for a
				// rating.
				model.RatedAlready();
				Restart(game);
				Assert.False(Get<ModelManager>().HasToShowRateReminderForLevel(8));
			}
		}

		[Fact]
		public void LeaderboardLevelShowsItsRankingAndReportsScoreAndMilestone()
		{
			using (var game = new Game())
			{
				// rankingsButton is clicked before the level starts and must open the level 3
				// leaderboard.
				FinishLevel3(game, g => g.Do("click rankingsButton"));
				Assert.True(game.Printed("social: leaderboard YOUR_LEADERBOARD_ID_LEVEL_3"));
				// Finishing level 3 also reports HALF_MAN_HALF_GAME progress at 100.
				Assert.True(game.Printed("social: progress YOUR_ACHIEVEMENT_ID_HALF_MAN_HALF_GAME 100"));
				string score;
				// The score is the last space-separated field of its line, and for this run it
				// must lie between 30000 and 40000.
				lock (game.lines) score = game.lines.Find(l => l.StartsWith("social: score YOUR_LEADERBOARD_ID_LEVEL_3 "));
				Assert.InRange(long.Parse(score.Substring(score.LastIndexOf(' '))), 30000, 40000);
				// The success screen's leaderboardButton opens the same leaderboard again.
				Assert.Contains("social: leaderboard YOUR_LEADERBOARD_ID_LEVEL_3", game.Do("click leaderboardButton"));
			}
		}

		// The social reports printed while act runs.
		static List<string> Reported(Game game, Action act)
		{
			// The line count is taken before act runs, so only lines act adds are looked at, and
			// of those only social progress reports are kept.
			int from = game.lines.Count;
			act();
			lock (game.lines) return game.lines.GetRange(from, game.lines.Count - from).FindAll(l => l.StartsWith("social: progress "));
		}

		[Fact]
		public void MilestonesFollowTheLevelCountAndTheLastSecondsAndFiveWrecksInASession()
		{
			using (Game game = MenuTests.Playing())
			{
				AchievementsManager achievements = Get<AchievementsManager>();
				var connector = UnityEngine.Object.FindObjectOfType<GameplayStateConnector>();
				Rules late = new Rules(new LevelConfig { secondsLimit = 2 }, UnityEngine.Object.FindObjectOfType<Cars.Car>(), connector);
				// Entry n-1 holds what level n reports when finished with the 2-second rules.
				// RIGHT_ON_TIME appears only on levels 2, 3 and 5, the ones whose config is given
				// 30 seconds below. Level 4 reports nothing at all.
				string[] expected = { "SUNDAY_DRIVER", "RIGHT_ON_TIME HEART_ATTACK", "RIGHT_ON_TIME HALF_MAN_HALF_GAME", "", "RIGHT_ON_TIME", "THANK_YOU_PLEASE_COME_AGAIN" };
				for (int n = 1; n <= 6; n++)
				{
					Get<LevelsManager>().GetConfigWithNo(n).secondsLimit = n == 2 || n == 3 || n == 5 ? 30 : 0;
					List<string> got = Reported(game, () => achievements.NotifyLevelFinished(n, true, late));
					// The third field of each progress line is the achievement id; the prefix is
					// stripped and the ids joined with spaces, so a level with no reports compares
					// as an empty string.
					Assert.Equal(expected[n - 1], string.Join(" ", got.ConvertAll(l => l.Split(' ')[2].Replace("YOUR_ACHIEVEMENT_ID_", ""))).Trim());
					// Finishing the same level without success reports nothing.
					Assert.Empty(Reported(game, () => achievements.NotifyLevelFinished(n, false, late)));
				}
				Rules early = new Rules(new LevelConfig { secondsLimit = 30 }, UnityEngine.Object.FindObjectOfType<Cars.Car>(), connector);
				// With the rules' limit at 30 instead of 2, level 2 still reports HEART_ATTACK but
				// drops RIGHT_ON_TIME, so that milestone depends on the rules passed in.
				Assert.Equal(new[] { "social: progress YOUR_ACHIEVEMENT_ID_HEART_ATTACK 100" }, Reported(game, () => achievements.NotifyLevelFinished(2, true, early)));
				// NPC wrecks are counted within a session: the first four report nothing, and the
				// fifth and sixth each report once.
				for (int i = 1; i <= 6; i++)
					Assert.Equal(i >= 5 ? 1 : 0, Reported(game, achievements.NotifyNPCCarDestroyed).Count);
				// A new session resets the count, so four more wrecks stay silent, and a player
				// wreck then reports MASTER_OF_DISASTER alone.
				achievements.NotifyNewSession();
				Assert.Empty(Reported(game, () => { for (int i = 0; i < 4; i++) achievements.NotifyNPCCarDestroyed(); }));
				Assert.Equal(new[] { "social: progress YOUR_ACHIEVEMENT_ID_MASTER_OF_DISASTER 100" }, Reported(game, achievements.NotifyPlayerCarDestroyed));
			}
		}

		[Fact]
		public void OnlyTheLastUpgradeOfACarReportsItFullyUpgraded()
		{
			using (var game = new Game())
			{
				game.Do("wait 9", "click playButton");
				game.Do("click " + game.LevelButton(1), "click buyCarButton");
				// Coins are set after the car screen is reached; twelve upgrade clicks, four per
				// level for levels 1 to 3, cost 720 in all, leaving 280.
				PlayerData.coins = 1000;
				var reports = new List<string>();
				foreach (int level in new[] { 1, 2, 3 })
					foreach (string upgrade in new[] { "speed", "durability", "controlability", "brakes" })
						reports.AddRange(Reported(game, () => game.Do("click " + upgrade + "Upgrade" + level)));
				// Of all twelve clicks only one reports progress, and after the last one
				// brakesUpgrade3 shows as bought and no longer clickable.
				Assert.Equal(280, PlayerData.coins);
				Assert.Equal(new[] { "social: progress YOUR_ACHIEVEMENT_ID_PIMP_MY_RIDE 100" }, reports);
				Assert.EndsWith("brakesUpgrade3 [BOUGHT] (not interactable)", game.Do("screen").Find(l => l.Contains("brakesUpgrade3 [")));
			}
		}

		[Fact]
		public void ReportedBestScoresLoadBackAndShowAsMinutesAndSeconds()
		{
			using (var game = new Game(boot: false))
			{
				var social = new Common.Managers.SocialPlatforms.GooglePlayGamesSocialPlatform();
				social.Init();
				var group = new GameObject("scoreGroup").AddComponent<ScoreGroupController>();
				group.scoreText = new GameObject("scoreText").AddComponent<Text>();
				social.LoadPlayerScore("scores", s => group.SetScore(s.value));
				social.LoadBestFriendScore("scores", s => group.SetScore(s.value));
				social.LoadBestScore("scores", s => group.SetScore(s.value));
				// The three loaders run before any score exists and must leave the group inactive.
				Assert.False(group.activated);
				// Of the two times reported, the player score that loads back shows the 83.9996
				// one as 01:23, so the fraction is dropped and not rounded up to 01:24.
				foreach (float time in new[] { 83.9996f, 20f })
					Social.ReportScore(RankingsHelper.TimeToScore(time), "scores", null);
				social.LoadPlayerScore("scores", s => group.SetScore(s.value));
				Assert.True(group.activated);
				Assert.Equal("01:23", group.scoreText.text);
				// 3599.5 seconds shows as 59:59, just under an hour.
				Social.ReportScore(RankingsHelper.TimeToScore(3599.5f), "scores", null);
				social.LoadBestScore("scores", s => group.SetScore(s.value));
				Assert.Equal("59:59", group.scoreText.text);
			}
		}
	}
}
