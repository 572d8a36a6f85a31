/*
 * Checks the menus through host commands: the level grid, garage purchases and upgrades, pause,
 * the top bar's back button, the settings, the support form and the rate reminder. Title starts a
 * game and waits until the title screen is up, and Playing goes on from there into level 1 while
 * driving. Grid and garage checks read the printed screen lines, and checks on server calls wait
 * on printed output with WaitFor, since HTTP answers arrive in real time.
 */
using System.Collections.Generic;
using Common.Managers;
using Gameplay;
using Maps;
using States;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		static T Get<T>() where T : Manager { return Manager.Get<T>(); }

		static Game Title()
		{
			var game = new Game();
			// Nine seconds take the boot sequence to the title screen.
			game.Do("wait 9");
			return game;
		}

		static int Count(List<string> lines, string start) { return lines.FindAll(l => l.StartsWith(start)).Count; }

		[Fact]
		public void LevelGridOpensTheGarageForAnOpenLevelOnly()
		{
			using (Game game = Title())
			{
				game.Do("click playButton");
				// With fresh prefs, only level 1 is open.
				Assert.StartsWith("availableLevel", game.LevelButton(1));
				for (int n = 2; n <= 5; n++)
					Assert.StartsWith("blockedLevel", game.LevelButton(n));
				List<string> grid = game.Do("screen");
				Assert.Equal("states: ChooseLevelState", grid[0]);
				Assert.Contains("text number#6: ", grid);
				Assert.Equal(1, Count(grid, "text AdIcon"));
				Assert.Equal(1, Count(grid, "text CupDisabled"));
				// An empty grid has no filled stars and no enabled cups.
				Assert.Equal(0, Count(grid, "text CupEnabled") + Count(grid, "text filled"));
				// Clicking a blocked level leaves the grid open.
				game.Do("click " + game.LevelButton(2));
				Assert.Equal("ChooseLevelState", game.State);
				game.Do("click " + game.LevelButton(1));
				Assert.Equal("GarageState", game.State);
				Assert.Equal(1, Get<LevelsManager>().currentChoosedLevelNo);
			}
		}

		[Fact]
		public void GridShowsStarsOpensLevelsAfterFinishedOrSkippedOnesAndAdLevelsPlayAnAd()
		{
			using (Game game = Title())
			{
				foreach (string key in new[] { "level1Finished", "level2Skipped", "level5Finished" })
					PlayerPrefs.SetInt(key, 1);
				PlayerPrefs.SetInt("level1Stars", 2);
				game.Do("click playButton");
				// A skipped level counts as available rather than finished, but it still opens the
				// next one; level 4 stays blocked.
				string[] states = { "finishedLevel", "availableLevel", "availableLevel", "blockedLevel", "finishedLevel" };
				for (int n = 1; n <= 5; n++)
					Assert.StartsWith(states[n - 1], game.LevelButton(n));
				List<string> grid = game.Do("screen");
				Assert.Equal(2, Count(grid, "text filled"));
				Assert.Equal(1, Count(grid, "text CupEnabled"));
				Assert.Equal(0, Count(grid, "text CupDisabled"));
				// The ad level's button has no "[n]" suffix, so LevelButton can't find it;
				// Substring(7) drops the "button " prefix.
				string adLevel = grid.Find(l => l.StartsWith("button availableLevel") && !l.Contains("["));
				// Clearing the lines makes Printed see only what this click prints.
				lock (game.lines) game.lines.Clear();
				game.Do("click " + adLevel.Substring(7), "wait 1");
				Assert.True(game.Printed("ad: rewarded show"));
				Assert.Equal("GarageState", game.State);
				// The ad level is number 6, and the server is told the ad was shown.
				Assert.Equal(6, Get<LevelsManager>().currentChoosedLevelNo);
				Assert.True(game.WaitFor("server: POST /stats/shownAd "));
			}
		}

		[Fact]
		public void GarageBuysTheCarThenUpgradesInOrderAndAsksForCoinsWhenShort()
		{
			using (Game game = Title())
			{
				game.Do("click playButton");
				game.Do("click " + game.LevelButton(1));
				string garage = game.Screen();
				foreach (string line in new[] { "text priceText: 0", "button buyCarButton", "button playButton (not interactable)", "button speedUpgrade1 [30] (not interactable)" })
					Assert.Contains(line, garage);
				game.Do("click buyCarButton", "click speedUpgrade1");
				garage = game.Screen();
				// A "\n" is appended to the screen so that "button playButton\n" only matches when
				// no "(not interactable)" follows.
				foreach (string line in new[] { "text coinsText: 70", "button playButton\n", "button speedUpgrade1 [BOUGHT] (not interactable)", "button speedUpgrade2 [60]\n",
					"button speedUpgrade3 [LOCKED] (not interactable)", "button brakesUpgrade1 [30]\n" })
					Assert.Contains(line, garage + "\n");
				Assert.DoesNotContain("buyCarButton", garage);
				// The server records the bought upgrade.
				Assert.True(game.WaitFor("itemid=shop.car.1.speed.1 count=1"));
				Assert.Equal(1, Get<Cars.PlayerCarsManager>().ConstructUpgradesConfigForCar(0).visualSpeed);
				game.Do("click speedUpgrade2", "click speedUpgrade3");
				// 70 minus 60 for speed 2 leaves 10, too few for speed 3, which opens the coins
				// screen.
				Assert.Equal(10, PlayerData.coins);
				Assert.Contains("text noCoinsHeaderGameObject: NOT ENOUGH COINS", game.Do("screen"));
				Assert.Equal("AddCoinsState", game.State);
				game.Do("click backButton", "click nextCarButton");
				garage = game.Screen();
				foreach (string line in new[] { "text priceText: 500", "button buyCarButton", "button playButton (not interactable)", "button previousCarButton\n" })
					Assert.Contains(line, garage + "\n");
				game.Do("click previousCarButton", "click playButton", "wait 1");
				Assert.StartsWith("states: GameplayState > DisplayRulesState", game.Screen());
			}
		}

		// Level 1 past its rules popup, the car driving.
		internal static Game Playing()
		{
			Game game = Title();
			// Marking the controls as set skips the controls screen on the first run.
			PlayerPrefs.SetInt("controlsSetted", 1);
			game.ToLevel(1);
			game.Do("click startButton", "wait 1");
			Assert.Equal("GameplayState", game.State);
			return game;
		}

		[Fact]
		public void PauseFreezesTheLevelAndResumesRestartsOrLeavesForTheGarage()
		{
			using (Game game = Playing())
			{
				game.Do("click pauseButton");
				Assert.StartsWith("states: GameplayState > PauseState", game.Screen());
				// Pausing stops time, and returning sets it back to 1.
				Assert.Equal(0f, Time.timeScale);
				game.Do("click returnButton");
				Assert.Equal("GameplayState", game.State);
				Assert.Equal(1f, Time.timeScale);
				game.Do("click pauseButton", "click restartButton", "wait 1");
				Assert.StartsWith("states: GameplayState > DisplayRulesState", game.Screen());
				game.Do("click startButton", "click pauseButton", "click garageButton", "wait 1");
				Assert.Equal("GarageState", game.State);
				// Back from the pause screen also leads to the garage.
				game.Do("click playButton", "wait 1", "click startButton", "click pauseButton", "click backButton", "wait 1");
				Assert.Equal("GarageState", game.State);
			}
		}

		[Fact]
		public void TopBarBackRunsTheStatesTransitionElsePopsAndComesBackAfterAPush()
		{
			using (Game game = Title())
			{
				Assert.DoesNotContain("button backButton", game.Screen());
				game.Do("click settingsButton");
				Assert.StartsWith("states: TitleState > SettingsState", game.Screen());
				game.Do("click backButton");
				// The trailing "\n" checks that nothing is stacked on TitleState.
				Assert.StartsWith("states: TitleState\n", game.Screen());
				// Back pops the pushed settings and returns to the grid; a second back runs the
				// grid's own move to the title.
				game.Do("click playButton", "click settingsButton", "click backButton");
				Assert.Equal("ChooseLevelState", game.State);
				game.Do("click backButton");
				Assert.Equal("TitleState", game.State);
			}
		}

		[Fact]
		public void SettingsChangeTheControlsAndSoundAndSendTheSupportForm()
		{
			using (Game game = Title())
			{
				game.Do("click settingsButton", "click controlSettingsButton");
				Assert.Contains("toggle scheme1Toggle: on", game.Screen());
				game.Do("toggle scheme2Toggle", "click returnButton#2");
				Assert.Equal(PlayerData.SteeringMode.BUTTONS, PlayerData.steeringMode);
				game.Do("click soundSettingsButton");
				Assert.Contains("toggle scheme2Toggle: on", game.Screen());
				game.Do("toggle scheme1Toggle", "click returnButton#2");
				// In the sound screen, scheme1Toggle mutes the main mixer.
				Assert.True(Get<MixersManager>().mainMuted);
				game.Do("click supportButton", "type mailInputField me@example.com", "type messageInputField The car is slow", "click sendButton");
				Assert.Equal("SettingsState", game.State);
				// The form goes to the server with the device id, the message and the address.
				Assert.True(game.WaitFor("POST /feedback/sendWithMail platform=android gamename=cars playerId=" + SystemInfo.deviceUniqueIdentifier + " content=The car is slow mail=me@example.com"));
			}
		}

		[Fact]
		public void ChosenControlsAndSoundStayWhenTheirScreensOpenAgain()
		{
			using (Game game = Title())
			{
				PlayerPrefs.SetInt("controlsSetted", 1);
				// Leaving and reopening each screen keeps the choice just made.
				game.Do("click settingsButton", "click controlSettingsButton", "toggle scheme3Toggle", "click backButton", "click controlSettingsButton");
				Assert.Contains("toggle scheme3Toggle: on", game.Screen());
				Assert.Equal(PlayerData.SteeringMode.GYRO, PlayerData.steeringMode);
				game.Do("click backButton", "click soundSettingsButton", "toggle scheme1Toggle", "click backButton", "click soundSettingsButton");
				Assert.Contains("toggle scheme1Toggle: on", game.Screen());
			}
		}

		[Fact]
		public void SupportFormIsDroppedWithoutAMessageAndSendsABlankMailWithoutAnAddress()
		{
			using (Game game = Title())
			{
				// Without a message the form is dropped, and the address typed is never printed.
				game.Do("click settingsButton", "click supportButton", "type mailInputField nobody@example.com", "click sendButton");
				Assert.Equal("SettingsState", game.State);
				game.Do("click supportButton", "type mailInputField", "type messageInputField Hi", "click sendButton");
				// An emptied address field sends "mail=" with nothing after it.
				Assert.True(game.WaitFor("/feedback/sendWithMail platform=android gamename=cars playerId=" + SystemInfo.deviceUniqueIdentifier + " content=Hi mail= ") && !game.Printed("nobody@example.com"));
			}
		}

		[Fact]
		public void RateReminderAfterALevelSendsAHighRatingToTheStoreThenGoesOn()
		{
			using (Game game = Title())
			{
				ProgressTests.FinishLevel3(game);
				game.Do("click nextLevelButton");
				Assert.Equal("RateUsState", game.State);
				// Four stars open the store page for this app, then the garage with level 4.
				Assert.Contains("url: market://details?id=" + Application.identifier, game.Do("click star4Button", "wait 1"));
				Assert.Equal("GarageState", game.State);
				Assert.Equal(4, Get<LevelsManager>().currentChoosedLevelNo);
				// The reminder for level 3 is not shown again.
				Assert.False(Get<ModelManager>().HasToShowRateReminderForLevel(3));
			}
		}

		[Fact]
		public void LowRatingOpensTheFeedbackFormWhichIsSentToTheServer()
		{
			using (Game game = Title())
			{
				int done = 0;
				// Pushed directly with a counter, so the test can see when onDone runs.
				Get<StateMachineManager>().PushState<RateUsState>(new RateUsStateStartParameter { onDone = () => done++ });
				game.Do("click star3Button");
				Assert.StartsWith("states: TitleState > RateUsState > FeedbackState", game.Screen());
				// Leaving the feedback form does not call onDone, but leaving the rate screen
				// does, once.
				game.Do("click returnButton#2");
				Assert.Equal("RateUsState", game.State);
				Assert.Equal(0, done);
				game.Do("click returnButton");
				Assert.Equal(1, done);
				Assert.Equal("RateUsState", game.State);
				// One star with a sent message calls onDone again, returns to the title and opens
				// no store link.
				List<string> printed = game.Do("click star1Button", "type feedbackInputField Too hard", "click sendButton");
				Assert.Equal(2, done);
				Assert.Equal("TitleState", game.State);
				Assert.DoesNotContain(printed, l => l.StartsWith("url:"));
				Assert.True(game.WaitFor("/feedback/send platform=android gamename=cars playerId=" + SystemInfo.deviceUniqueIdentifier + " content=Too hard"));
				Assert.False(Get<ModelManager>().HasToShowRateReminderForLevel(3));
			}
		}
	}
}
