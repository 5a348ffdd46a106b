/*
 * Drives the game through a test host and checks what it shows, what it saves in the database and
 * what the platform stubs record. Each test starts with Boot. Restart and PlayLevel start later
 * runs, and several tests rely on saved values lasting across Restart. PlaceTutorialDomino
 * finishes tutorial 1 and clears one line, which later tests need before they reach levels 4 and 7
 * or the level end.
 */
using System.Collections.Generic;
using System.Linq;
using Achievements;
using UnityEngine;
using Xunit;

/// Tutorials, achievements, leaderboard, analytics and the IMGUI test menu, driven through the host.
public class TutorialAchievementTests : GameTest {
	/// <summary>
	/// Reads with "" as the default, so a key that was never saved compares equal to "".
	/// </summary>
	string Saved(string key) { return Locator.GetDB().GetString(key, ""); }

	// Level 1's tray holds a domino in the middle; dropped here it fills the gap in row 3 and clears it.
	void PlaceTutorialDomino() {
		host.Press(0, -6.32f);
		host.Move(0, -1.59f);
		host.Release(0, -1.59f);
	}

	[Fact]
	public void FirstPlayGuidesTheFirstPlacementOnce() {
		Boot().Execute("click PlayButton");
		host.Wait(4);
		Assert.True(Shown("FingerTutorialPopUp"));
		host.Press(0, -6.32f);
		// The finger popup goes away on the press itself, before the domino is dragged.
		Assert.False(Shown("FingerTutorialPopUp"));
		host.Move(0, -1.59f);
		host.Release(0, -1.59f);
		// The step is saved as complete only after the release drops the domino into the gap.
		Assert.Equal("TUT1_COMPLETE", Saved(TutorialEngine.TUTORIAL_STEP_KEY));
		// The saved step lasts across Restart, so a second Play shows no Piece and the screen
		// shows KnobText "1" instead of the tutorial.
		Restart();
		host.Execute("click PlayButton");
		host.Wait(4);
		Assert.Null(host.Find("Piece"));
		Assert.Contains("KnobText(Clone) \"1\"", host.Show());
	}

	[Fact]
	public void CascadeAndFruitTutorialsSpeakOnceOnLevels4And7() {
		Boot().Execute("click PlayButton");
		host.Wait(4);
		PlaceTutorialDomino();
		// Tutorial 1 is finished and saved here, before levels 4 and 7 are played.
		Restart();
		PlayLevel(4);
		Assert.Contains("\"Clear two or more lines at once to make a bomb!\"", host.Show());
		host.Execute("click singleButton");
		Assert.False(Shown("TutorialPopUp"));
		Assert.Equal("TUT4_COMPLETE", Saved(TutorialEngine.TUTORIAL_STEP_KEY));
		Restart();
		PlayLevel(7);
		Assert.Contains("\"Clear the lines that hold fruit to collect it!\"", host.Show());
		host.Execute("click singleButton");
		Assert.Equal("TUT7_COMPLETE", Saved(TutorialEngine.TUTORIAL_STEP_KEY));
		Restart();
		// Once its tutorial is saved as done, level 4 opens without the popup.
		PlayLevel(4);
		Assert.False(Shown("TutorialPopUp"));
	}

	[Fact]
	public void TutorialStepsFollowTheirEventsAndSaveOnlyFinishedTutorials() {
		Boot();
		var steps = new List<Step>();
		Tutorial tutorial = Locator.GetTutorial();
		tutorial.AddStepListener(steps.Add);
		// Five events give four steps. Cancelling a held piece brings back the place-piece
		// message, and nothing is saved while the tutorial is still running.
		tutorial.NotifyTutorial(TutorialEvent.LEVEL4_LOADED);
		tutorial.NotifyTutorial(TutorialEvent.LEVEL1_LOADED);
		tutorial.NotifyTutorial(TutorialEvent.PIECE_HOLD);
		tutorial.NotifyTutorial(TutorialEvent.PIECE_CANCEL);
		tutorial.NotifyTutorial(TutorialEvent.PIECE_PLACE);
		Assert.Equal(new[] { Step.INITIAL, Step.TUT1_PLACE_PIECE_MESSAGE, Step.TUT1_HOLDING_PIECE, Step.TUT1_PLACE_PIECE_MESSAGE }, steps);
		Assert.Equal("", Saved(TutorialEngine.TUTORIAL_STEP_KEY));
		tutorial.NotifyTutorial(TutorialEvent.PIECE_HOLD);
		tutorial.NotifyTutorial(TutorialEvent.PIECE_PLACE);
		// After these events the last step is TUT4_LEVELLOADED, yet the save still holds
		// TUT1_COMPLETE, because tutorial 4 has started but not finished.
		tutorial.NotifyTutorial(TutorialEvent.LEVEL7_LOADED);
		tutorial.NotifyTutorial(TutorialEvent.LEVEL4_LOADED);
		Assert.Equal(Step.TUT4_LEVELLOADED, steps.Last());
		Assert.Equal("TUT1_COMPLETE", Saved(TutorialEngine.TUTORIAL_STEP_KEY));
	}

	[Fact]
	public void PlayAndASentLifeUnlockAchievementsShownFromSettings() {
		Boot().Execute("click PlayButton");
		host.Wait(4);
		PlaceTutorialDomino();
		host.Wait(25);
		// These are the counters after one won level 1: id 1 at 8, id 9 at 1 and id 4 at 3.
		Assert.Equal(8, Locator.GetDB().GetInt("achievement_count_1", 0));
		Assert.Equal(1, Locator.GetDB().GetInt("achievement_count_9", 0));
		Assert.Equal(3, Locator.GetDB().GetInt("achievement_count_4", 0));
		// Sending a life unlocks ID_33 and must not leave the LoadingPopUp open.
		Run("click connectButton", "wait 2", "click shareLifeButton");
		Assert.Contains("PLAY_SERVICES_ACHIEVEMENT_ID_33", PlayGameServices.UnlockedAchievements);
		Assert.False(Shown("LoadingPopUp"));
		Run("click OkButton", "wait 4", "click CancelButton", "click SettingsButton");
		// The Log output from the achievements button in Settings must name the id unlocked
		// earlier.
		Assert.Contains("PlayGameServices: achievements PLAY_SERVICES_ACHIEVEMENT_ID_33", Log(() => Run("click achiveButton")));
	}

	[Fact]
	public void AchievementsCountByTopicAndCompleteOnce() {
		Boot();
		var bus = new MessageBus();
		new AchievementsController(bus);
		// Five block kills and two destroyed lines go through a separate bus. The expected result
		// is 2 for id 19, 1 for each of ids 22, 25, 1 and 13, and 0 for id 9.
		foreach(Blocks.Type type in new[] { Blocks.Type.APPLE, Blocks.Type.CARROT_ICE_1, Blocks.Type.BOMB_AREA, Blocks.Type.DURABLE2, Blocks.Type.RED })
			bus.Publish(new MessageBus.Event(MessageBus.Topic.BLOCK_KILL, this, new Dictionary<string, object> { { "type", type } }));
		var lines = new List<List<GridBlock>> { new List<GridBlock>(), new List<GridBlock>() };
		bus.Publish(new MessageBus.Event(MessageBus.Topic.DESTROY_LINE, this, new Dictionary<string, object> { { "strings", lines } }));
		foreach(int id in new[] { 19, 22, 25, 1, 13 })
			Assert.Equal(id == 19 ? 2 : 1, Locator.GetDB().GetInt("achievement_count_" + id, 0));
		Assert.Equal(0, Locator.GetDB().GetInt("achievement_count_9", 0));

		Achievement achievements = Locator.GetAchievement();
		// A STARS trigger of 49 unlocks nothing, and one more star unlocks ID_04. Of the two GATES
		// triggers, 22 and 21, the two together add only ID_28.
		achievements.Trigger(AchievementTopic.STARS, 49);
		Assert.Empty(PlayGameServices.UnlockedAchievements);
		achievements.Trigger(AchievementTopic.STARS, 1);
		achievements.Trigger(AchievementTopic.GATES, 22);
		achievements.Trigger(AchievementTopic.GATES, 21);
		Assert.Equal(new[] { "PLAY_SERVICES_ACHIEVEMENT_ID_04", "PLAY_SERVICES_ACHIEVEMENT_ID_28" }, PlayGameServices.UnlockedAchievements);
		// The unlocked list starts empty after Restart, and a further star unlocks nothing again,
		// while stars_1 stays listed as completed.
		Restart();
		Locator.GetAchievement().Trigger(AchievementTopic.STARS, 1);
		Assert.Empty(PlayGameServices.UnlockedAchievements);
		Assert.Contains("stars_1", Locator.GetAchievement().GetCompletedGameCenterAchievementIds());
	}

	[Fact]
	public void EachLevelEndSubmitsTheLinesClearedSoFar() {
		Boot().Execute("click PlayButton");
		host.Wait(4);
		PlaceTutorialDomino();
		host.Wait(25);
		host.Execute("click RetryButton");
		host.Wait(6);
		PlaceTutorialDomino();
		host.Wait(25);
		// Each run clears one line, so the second level end submits 2, the running total, and not
		// the 1 line cleared in that run.
		Assert.Equal(new long[] { 1, 2 }, PlayGameServices.SubmittedScores.Select(s => s.Value));
		Assert.All(PlayGameServices.SubmittedScores, s => Assert.Equal("LEADERBOARD_ANDROID_ID_PLACEHOLDER", s.Key));
	}

	[Fact]
	public void BoostersAndPurchasesReachFlurryAdjustAndUpsight() {
		Boot();
		GoogleIAB.PayForTests(true);
		string log = Log(() => {
			PlayLevel(6, true);
			Run("wait 12", "click PauseButton", "click backToMapButton", "wait 1", "click confirmButton", "wait 3", "click balance", "click Item1");
		});
		// Only the first word of each Flurry event is compared, and the events must come in this
		// order.
		Assert.Equal(new[] { "ECON_COIN_REWARD", "ECON_COIN_SPEND", "USE_BOOSTER", "LEVEL_START_6", "LEVEL_REPLAY_FAILED_6", "ECON_COIN_REWARD", "PURCHASE", "REVENUE" },
			FlurryAndroid.Events.Select(e => e.Split(' ')[0]));
		Assert.Equal(new[] { "event", "revenue" }, com.adjust.sdk.Adjust.Events.Select(e => e.Split(' ')[0]));
		foreach(string line in new[] { "UpsightMarketing event: USE_BOOSTER", "UpsightMarketing event: PURCHASE", "UpsightAnalytics event: economy/gold/sink", "UpsightAnalytics event: iap/purchase/gold gold140=199" })
			Assert.Contains(line, log);
	}

	[Fact]
	public void ImguiMenuPlaysLevelsAndOpensItsMenusByLabel() {
		// In imgui mode the assertions read the text recorded in GUI.Drawn instead of host.Show.
		Boot(imgui: true);
		Assert.Contains("Life: 5/5 : 0", GUI.Drawn);
		host.Execute("click \"Load Level\"");
		Assert.Contains("Moves Left: 10", GUI.Drawn);
		host.Execute("click \"Quit Game\"");
		host.Wait(3);
		Assert.Contains("GAME LOST!", GUI.Drawn);
		host.Execute("click \"OK :(\"");
		host.Execute("type \"1\" 6");
		host.Execute("click \"Load Level\"");
		host.Execute("click \"PlaceBombsBooster\"");
		host.Wait(2);
		// The level loaded the second time shows 20 moves, where the first load showed 10.
		Assert.Contains("Moves Left: 20", GUI.Drawn);
		Assert.Contains("USE_BOOSTER {\"booster\":\"[1]\",\"level\":\"6\"}", FlurryAndroid.Events);
		host.Execute("click \"Quit Game\"");
		host.Wait(3);
		host.Execute("click \"OK :(\"");
		foreach(string label in new[] { "Settings", "Facebook Menu", "Facebook Connect", "Send Life", "Facebook Mailbox" })
			Assert.Equal("", host.Execute("click \"" + label + "\""));
		Assert.Contains("PLAY_SERVICES_ACHIEVEMENT_ID_33", PlayGameServices.UnlockedAchievements);
		Assert.Contains("Requests: 4", GUI.Drawn);
		host.Execute("click \"Back\"");
		Assert.Contains("Facebook Mailbox", GUI.Drawn);
	}
}
