/*
 * Drives the map and menu screens with host commands such as click, wait, key and type, and reads
 * the outcome from host.Show. That dump has one line per object, with its text in quotes and its
 * sprite or state in brackets. Saved writes a playerprefs file before Boot so that a test starts
 * at a chosen level and star count. KnobLines and At pick a map knob's lines and its "@x,y"
 * position out of the dump. Other tests call services from Locator directly, or write server state
 * files into Data before booting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.brataren.gating;
using com.brataren.gating.gatingrequirement;
using com.brataren.tentenworld.finance.transactions;
using UnityEngine;
using Xunit;

/// The map, gates, lives, coins, shop, settings, update prompt, developer screen and audio, played
/// from the main menu through the host.
public class MapScreensTests : GameTest {

	// A saved game: the tutorial done, the levels below `current` won, `stars` stars spread over them.
	static void Saved(int current, int stars) {
		// Spreads the stars evenly and gives the remainder to the lowest levels: Saved(21,30)
		// gives 2 stars to levels 1 to 10 and 1 star to levels 11 to 20. The star map is stored as
		// a JSON string inside the JSON file.
		var won = Enumerable.Range(1, current - 1).ToDictionary(l => l.ToString(), l => stars / (current - 1) + (l <= stars % (current - 1) ? 1 : 0));
		File.WriteAllText(Path.Combine(Data, "playerprefs.json"), System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object> {
			{ "tutorial_step", "TUT7_COMPLETE" }, { "progress_current_level", current }, { "progress_stars", System.Text.Json.JsonSerializer.Serialize(won) } }));
	}

	string[] Screen { get { return host.Show().Split('\n').Select(l => l.Trim()).ToArray(); } }

	// A knob's lines in `show`: from "Knob @x,y" down to its level number.
	string[] KnobLines(int level) {
		string[] s = Screen;
		// Finds the line holding the knob's level number.
		int end = Array.IndexOf(s, "KnobText(Clone) \"" + level + "\"");
		// Searches backwards from that line for the nearest "Knob @" line and takes every line
		// from there through the number.
		return s.Take(end + 1).Skip(Array.FindLastIndex(s, end, l => l.StartsWith("Knob @"))).ToArray();
	}
	static Vector2 At(string line) {
		// Parses with the invariant culture, so the decimal point is '.' whatever the locale:
		// "Knob @1.5,-2" gives (1.5, -2).
		float[] v = line.Substring(line.IndexOf('@') + 1).Split(',').Select(p => float.Parse(p, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		return new Vector2(v[0], v[1]);
	}

	[Fact]
	public void MapShowsKnobsAndHeaderScrollsAndFocusesTheNextLevelAfterAWin() {
		Saved(4, 9);
		Boot();
		Run("click PlayButton");
		// Read before any wait, while the loading screen is still shown.
		Assert.Contains("loadingText \"Loading...\"", Screen);
		Run("wait 4");
		Assert.Equal(3, KnobLines(3).Count(l => l == "Star [star]"));
		Assert.Contains("Base [btn_current]", KnobLines(4));
		Assert.Contains("Base [btn_disabled]", KnobLines(5));
		Assert.Contains("normalText \"Full\"", Screen);
		Assert.Contains("normalText \"5\"", Screen);
		Assert.Contains("normalText \"100\"", Screen);
		Assert.Contains("MailButton [button]", Screen);

		float y = At(KnobLines(4)[0]).y;
		// A downward drag of 6 units, from y 3 to y -3, must move level 4's knob down by more than
		// 2.
		host.Press(0, 3); host.Move(0, 0); host.Move(0, -3); host.Release(0, -3); host.Wait(1);
		Assert.True(At(KnobLines(4)[0]).y < y - 2);

		Tap(At(KnobLines(4)[0]));
		Assert.Contains("LevelNumberTextfield \"4\"", Screen);
		Run("click playButton", "wait 5");
		host.Find("Board(Clone)").GetComponent<Board>().GameOver(true, Board.GameOverReason.None);
		Run("wait 14", "click OkButton", "wait 6");
		Assert.Contains("LevelNumberTextfield \"5\"", Screen);
		Assert.Contains("Base [btn_current]", KnobLines(5));
		// After the win the map centres on level 5, which is now current.
		Assert.InRange(At(KnobLines(5)[0]).y, -0.5f, 0.5f);
	}

	[Fact]
	public void GatePopUpShowsTheRequirementAndTheGateOpensForCoinsThatStaySpent() {
		// With 20 levels won and 30 stars, the gate before level 21 is closed.
		Saved(21, 30);
		Boot();
		Run("click PlayButton", "wait 4");
		Assert.Contains("Gate [gate_close]", Screen);
		// A drag away and back that ends on the lock is no tap.
		Vector2 gate = At(Screen.First(l => l.StartsWith("Knob [lock]")));
		host.Press(gate.x, gate.y); host.Move(gate.x, 0); host.Move(gate.x, gate.y); host.Release(gate.x, gate.y);
		Assert.False(Shown("GatePopUp"));
		Tap(gate);
		Assert.Contains("headingText \"Gate to Apple Orchard\"", Screen);
		Assert.Contains("normalText \"30/40\"", Screen);
		// The popup shows 30 of 40 stars and a price of 70; buying leaves 100 - 70 = 30 coins.
		Assert.Contains("normalText \"70\"", Screen);
		Run("click buyButton", "wait 3");
		Assert.Contains("Gate [gate_open]", Screen);
		Assert.Contains("Base [btn_current]", KnobLines(21));
		Assert.Contains("normalText \"30\"", Screen);
		Restart();
		Run("click PlayButton", "wait 4");
		// The balance stays 30 after a restart.
		Assert.Contains("normalText \"30\"", Screen);
		// Levels scrolled away below are loaded again for a focus on one of them.
		Run("click noThanksButton");
		// The scroll leaves level 20's knob unloaded, and FocusLevel must reload it and centre it.
		host.Press(0, 3); host.Move(0, 0); host.Move(0, -3); host.Release(0, -3);
		Assert.DoesNotContain("KnobText(Clone) \"20\"", Screen);
		host.Find("Map").GetComponent<SocialMap.Map>().FocusLevel(20, false);
		Assert.InRange(At(KnobLines(20)[0]).y, -0.5f, 0.5f);
	}

	[Fact]
	public void GateOpensWithThreeFriendsHelpAcceptedInTheMailbox() {
		Saved(21, 30);
		// Builds three gate-help requests from friend ids ending in 2, 3 and 5; single quotes are
		// swapped for double quotes before the file is written.
		string help = string.Join(",", new[] { 2, 3, 5 }.Select(f => $"{{'id':'{f}_1','data':'send_gate_help','from':'1000000000{f}','to':'10000000001','created_time':'2015-03-02T09:30:00+0000'}}"));
		File.WriteAllText(Path.Combine(Data, "facebook-state.json"), ("{'requests':[" + help + "],'posts':[],'next_id':100}").Replace('\'', '"'));
		Boot();
		Run("click ConnectButton", "wait 2", "click PlayButton", "wait 4", "click MailButton", "wait 1");
		Assert.Equal(3, Screen.Count(l => l == "HeaderText \"Gate help received\""));
		Run("click selectAllButton", "click approveButton", "wait 2");
		Assert.Contains("Gate [gate_open]", Screen);
	}

	[Fact]
	public void LivesAreSpentRegenerateAndRefillForAVideoOrCoins() {
		Boot();
		// The developer screen's life button drains every life, so pressing play opens the refill
		// popup.
		Run("click DebugButton", "wait 1", "click lifeButton", "click backButton", "wait 1", "click PlayButton", "wait 6");
		Assert.Contains("RefillLives(Clone) [popup]", Screen);
		Assert.Contains("normalText \"0\"", Screen);
		Run("click askFriendsButton", "wait 1");
		Assert.Contains("FacebookConnectPopUp(Clone) [popup]", Screen);
		// 1800 seconds of waiting brings back one life, and the timer restarts below 30 minutes.
		Run("click noThanksButton", "wait 1800");
		Assert.Contains("normalText \"1\"", Screen);
		Assert.Contains(Screen, l => l.StartsWith("normalText \"29:"));

		Run("click lifeButton", "wait 1", "click watchButton", "wait 2");
		Assert.Contains("normalText \"2\"", Screen);
		Run("click lifeButton", "wait 1");
		// After one video, the watch button is disabled.
		Assert.Contains("watchButton [button, disabled]", Screen);
		Run("click buyLivesButton", "wait 3");
		Assert.Contains("normalText \"Full\"", Screen);
		Assert.Contains("normalText \"0\"", Screen);
	}

	[Fact]
	public void ShopListsTheStoreAndAnUnpaidPurchaseGrantsNothing() {
		Saved(4, 9);
		Boot();
		Run("click PlayButton", "wait 4", "click balance", "wait 2");
		Assert.Contains("nameText \"140 \"", Screen);
		Assert.Contains("priceText \"$99.99\"", Screen);
		Assert.Equal(5, Screen.Count(l => l.StartsWith("priceText")));
		// Log captures what the game logs during the click.
		string log = Log(() => Run("click Item2"));
		Assert.Contains("not paid", log);
		Assert.Contains("ErrorPopUp(Clone) [popup]", Screen);
		Assert.Contains("normalText \"100\"", Screen);
	}

	[Fact]
	public void SettingsToggleAudioAndNotificationsAndChangeTheLanguageForGood() {
		Saved(4, 9);
		Boot();
		Run("click PlayButton", "wait 4", "click SettingsButton", "wait 1");
		Run("click musicButton", "click sfxButton", "click notifButton", "click lifeNotifButton", "wait 3");
		Assert.DoesNotContain(Screen, l => l.StartsWith("MusicPlayer"));
		Assert.Contains("OpenURL: mailto:", Log(() => Run("click feedbackButton")));
		Run("click creditsButton");
		Assert.Contains("CreditsPanel(Clone) [popup] [trigger]", Screen);
		Run("click CreditsPanel(Clone)");
		Assert.False(Shown("CreditsPanel"));
		Run("click creditsButton");
		Run("key Escape", "click langButton", "wait 1", "click \"Türkçe\"");
		Assert.Contains("Text \"Müzik\"", Screen);
		Assert.Contains("normalText \"Dolu\"", Screen);
		Run("click LanguageSelectPopUp(Clone)/closeButton", "click mapCloseButton", "wait 1", "click SettingsButton", "wait 1");
		// Reopening settings shows four buttons marked selected.
		Assert.Equal(4, Screen.Count(l => l.Contains("[selected]")));
		Restart();
		// The language choice survives a restart.
		Assert.Contains("Text \"Oyna\"", Screen);
		Assert.DoesNotContain(Screen, l => l.StartsWith("MusicPlayer"));
	}

	[Fact]
	public void ANewerConfigVersionOpensTheUpdatePrompt() {
		// Written before the first boot.
		File.WriteAllText(Path.Combine(Data, "parse-store.json"), "{\"classes\": {}, \"config\": {\"androidVersion\": 17}}");
		Boot();
		Assert.DoesNotContain("UpdateGame(Clone) [popup]", Screen);
		Restart();
		// The prompt is absent on the first boot and present after Restart with the same file.
		Assert.Contains("UpdateGame(Clone) [popup]", Screen);
		Assert.Contains("OpenURL: market://details", Log(() => Run("click singleButton")));
	}

	[Fact]
	public void DeveloperScreenDrainsAndFillsLivesResetsTheGroupAndJumpsToALevel() {
		Boot();
		Run("click DebugButton", "wait 1", "click lifeButton");
		Assert.Equal(0, Locator.GetLife().GetCurrentLives());
		Run("click fillLifeButton", "click abGroupButton");
		Assert.Equal(5, Locator.GetLife().GetCurrentLives());
		Assert.Contains("Current: " + Locator.GetDB().GetString("ab_test_id", "") + "\nReset Test Group", host.Show());
		Run("type LevelInputField 7", "click PlayButton", "wait 3");
		Assert.Contains("LevelNumberTextfield \"7\"", Screen);
	}

	[Fact]
	public void MusicFollowsTheSceneAndEffectsTheEventsUntilSwitchedOff() {
		Boot();
		Assert.Contains("MusicPlayer: MAP [plays MUSIC_MAP]", Screen);
		Run("click PlayButton", "wait 6");
		Assert.Contains(Screen, l => l.StartsWith("MusicPlayer: GAME [plays music_game_"));
		Assert.Contains(Screen, l => l.StartsWith("EffectPlayer") && l.Contains("[played SFX_LOADING_OPEN]"));
		Run("click PauseButton", "click musicButton", "click sfxButton", "wait 3");
		string effects = Screen.First(l => l.StartsWith("EffectPlayer"));
		Run("click backToMapButton", "wait 4");
		Assert.DoesNotContain(Screen, l => l.StartsWith("MusicPlayer"));
		// With effects off, leaving to the map plays no new effect, so the effect line stays
		// unchanged.
		Assert.Contains(effects, Screen);
		// Music switched off while its track still fades in fades out from there.
		Locator.GetSettings().SetCurrentMusicState(true);
		// Five frames leave the music track still fading in when it is switched off.
		host.Frames(5);
		AudioSource music = host.Find("MusicPlayer: MAP").GetComponent<AudioSource>();
		float volume = music.volume;
		Locator.GetSettings().SetCurrentMusicState(false);
		host.Frames(1);
		Assert.True(music.volume < volume);
	}

	[Fact]
	public void LivesComeBackEveryHalfHourWhileAwayUpToFive() {
		// Two lives saved 3700 seconds ago: 3700 / 1800 brings back 2 lives, for 4 in total, with
		// 100 seconds used, so the next life is about 1700 seconds away.
		File.WriteAllText(Path.Combine(Data, "playerprefs.json"), "{\"life_count\": 2, \"life_time\": \"" + (Util.GetTime() - 3700) + "\"}");
		Boot();
		Life life = Locator.GetLife();
		Assert.Equal(4, life.GetCurrentLives());
		Assert.InRange(life.GetTimeToNextLife(), 1690, 1700);
		// Rewards stop at the cap of 5.
		life.RewardLife(3);
		Assert.Equal(5, life.GetCurrentLives());
		Assert.Equal(0, life.GetTimeToFull());
		life.SpendLife();
		// Spending a life from full starts a full 1800-second timer.
		Assert.Equal(1800, life.GetTimeToNextLife());
	}

	[Theory]
	[InlineData(GateUnlockMethod.STARS)]
	[InlineData(GateUnlockMethod.FRIENDS)]
	public void GateOpensByFortyStarsOrThreeHelpingFriends(GateUnlockMethod method) {
		Saved(21, 39);
		Boot();
		Gating gating = Locator.GetGating();
		// 39 stars over 20 levels gives 2 stars to levels 1 to 19 and 1 star to level 20.
		Assert.Equal(39, gating.GetRequirement(GateRequirementType.Star).GetProvided());
		Assert.False(gating.RequestOpenGate(21, method));
		if(method == GateUnlockMethod.STARS) {
			// Raising level 20 from 1 star to 3 brings the total to 41, past the 40 the gate
			// needs.
			Locator.GetLevelProgress().SetProgress(20, 3, 1);
			Assert.True(gating.RequestOpenGate(21, method));
		} else {
			var friends = new[] { "2", "3", "5" }.Select(id => new FacebookPerson(id, id)).ToArray();
			Assert.True(gating.TryProvideFriend(friends[0]));
			// The same friend cannot help twice, and two friends do not open the gate.
			Assert.False(gating.TryProvideFriend(friends[0]));
			Assert.True(gating.TryProvideFriend(friends[1]));
			Assert.False(gating.IsNotGatedOrGateUnlocked(21));
			Assert.True(gating.TryProvideFriend(friends[2]));
		}
		Assert.True(gating.IsNotGatedOrGateUnlocked(21));
	}

	[Fact]
	public void LedgerIsEncryptedAndAChangedFileIsRejected() {
		Boot();
		string file = Path.Combine(Data, "trxpers");
		byte[] first = File.ReadAllBytes(file);
		Locator.GetFinance().Reward(Reason.FACEBOOKCONNECT, 90);
		Assert.DoesNotContain("INITIAL", File.ReadAllText(file));
		// The ledger holds the initial transaction plus the reward.
		Assert.Equal(2, Persistence.LoadTransactions().Count);
		File.WriteAllBytes(file, first);
		// Writing back the bytes from before the reward must make loading return no transactions.
		Assert.Empty(Persistence.LoadTransactions());
	}

	[Fact]
	public void AWatchedVideoWaitsADayPerAdType() {
		Boot();
		Locator.GetVideoAd().PlayVideoAd(VideoAdType.LIFE, null);
		Assert.True(Locator.GetVideoAd().IsVideoAdAvailable(VideoAdType.BOOSTER));
		Restart();
		VideoAd ad = Locator.GetVideoAd();
		Assert.False(ad.IsVideoAdAvailable(VideoAdType.LIFE));
		Assert.True(ad.IsVideoAdAvailable(VideoAdType.BOOSTER));
		// A last watch 86401 seconds ago, one day and one second, makes the life video available
		// again.
		Locator.GetDB().SetLong("lifeVungleLastWatched", Util.GetTime() - 24 * 3600 - 1);
		Assert.True(ad.IsVideoAdAvailable(VideoAdType.LIFE));
	}
}
