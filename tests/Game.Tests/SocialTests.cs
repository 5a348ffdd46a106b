/*
 * Tests Facebook login, friends, requests and Parse sync through the game's providers. The server
 * state lives in facebook-state.json and parse-store.json under Data, which the tests read back as
 * JSON through Graph, Sent and ParseMe. Player seeds the tutorial step and won levels and then
 * restarts. RestartOnANewDevice deletes every other file in Data, so that only server state
 * carries over.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// Facebook and Parse through the game's providers, against the stand-ins' graph and store.
public class SocialTests : GameTest {
	/// <summary>
	/// The player's id followed by two friends' ids.
	/// </summary>
	const string ME = "10000000001", BEN = "10000000002", CEREN = "10000000003";

	// A player past the first tutorial who has won levels 1..won, started again.
	void Player(int won, int stars = 3) {
		Boot();
		Locator.GetDB().SetString(TutorialEngine.TUTORIAL_STEP_KEY, Step.TUT1_COMPLETE.ToString(), true);
		// Level i scores 1000 + i, so every level's score can be told apart: level 2 scores 1002.
		for(int i = 1; i <= won; i++) Locator.GetLevelProgress().SetProgress(i, stars, 1000 + i);
		Restart();
	}

	// The app started again on a new device: only the servers' files stay.
	void RestartOnANewDevice() {
		host.Exit();
		// Every file in Data except the two server files is deleted.
		foreach(string f in Directory.GetFiles(Data).Where(f => !f.EndsWith("parse-store.json") && !f.EndsWith("facebook-state.json"))) File.Delete(f);
		Boot();
	}

	void Map() { Run("click PlayButton", "wait 3"); }

	JObject Graph => JObject.Parse(File.ReadAllText(Path.Combine(Data, "facebook-state.json")));
	/// <summary>
	/// Lists the recipients of requests the player sent with the given data.
	/// </summary>
	List<string> Sent(string data) => Graph["requests"].Where(r => (string)r["from"] == ME && (string)r["data"] == data).Select(r => (string)r["to"]).ToList();
	/// <summary>
	/// The player's _User record in the Parse file, found by facebookId.
	/// </summary>
	JObject ParseMe => (JObject)JObject.Parse(File.ReadAllText(Path.Combine(Data, "parse-store.json")))["classes"]["_User"].Values().First(u => (string)u["facebookId"] == ME);

	[Fact]
	public void ConnectFromMainMenu() {
		Boot();
		Run("click ConnectButton", "wait 1");
		Assert.Null(host.Find("ConnectButton"));
		// The connect reward takes the starting 100 coins to 190.
		Assert.Equal(190, Locator.GetFinance().GetBalance());
		var cache = JObject.Parse(File.ReadAllText(Path.Combine(Data, "facebook.json")));
		Assert.Equal("Ben", (string)cache[BEN + "_first_name"]);
		Assert.Equal("6", (string)cache[BEN + "_current_level"]);
		Assert.NotEmpty((string)cache[CEREN + "_fb_pic"]);
		Assert.Equal("Alex", (string)cache[ME + "_first_name"]);
	}

	[Fact]
	public void ConnectFromSettingsThenLogOut() {
		Player(2);
		Map();
		Run("click SettingsButton", "click connectButton", "wait 1");
		Assert.Contains("normalText \"190\"", host.Show());
		Run("click SettingsButton", "click logOutButton");
		Assert.NotNull(host.Find("connectButton"));
		Assert.False(Locator.GetFacebookManager().IsLoggedIn());
		Assert.Empty(Locator.GetFacebookManager().GetFriends());
		Run("click connectButton", "wait 1");
		// Connecting again after logging out grants nothing more.
		Assert.Equal(190, Locator.GetFinance().GetBalance());
	}

	[Fact]
	public void ConnectFromTheMapPromptAtLevel7() {
		// With 6 levels won the current level is 7, where the map asks the player to connect.
		Player(6);
		Map();
		Assert.NotNull(host.Find("FacebookConnectPopUp(Clone)"));
		Run("click connectButton", "wait 1");
		string screen = host.Show();
		Assert.DoesNotContain("FacebookConnectPopUp", screen);
		Assert.Contains("normalText \"190\"", screen);
		Assert.Contains("textField \"4\"", screen);
	}

	[Fact]
	public void ConnectFromTheMailbox() {
		Player(1);
		Map();
		Run("click MailButton", "click facebookButton", "wait 1", "click MailButton");
		string screen = host.Show();
		Assert.Contains("Ben asks you for a life.", screen);
		Assert.Contains("Ceren helped you open the gate!", screen);
	}

	[Fact]
	public void FriendsOnTheMapTheScoreboardAndSendingALife() {
		Player(3);
		Run("click ConnectButton", "wait 1");
		Map();
		Assert.NotNull(Knob.GetKnob(6).transform.Find("Portraits/Portrait/Photo"));
		Assert.NotNull(Knob.GetKnob(3).transform.Find("Portraits/Portrait/Photo"));
		Assert.Null(Knob.GetKnob(2).transform.Find("Portraits/Portrait"));
		Tap(Knob.GetKnob(2).transform.position);
		string screen = host.Show();
		// Carriage returns are removed so that each name and its score line match across line
		// endings.
		foreach(string s in new[] { "Ben\"\n  scoreText \"2400", "Ceren\"\n  scoreText \"1760", "Alex\"\n  scoreText \"1002" }) Assert.Contains(s, screen.Replace("\r", ""));
		Run("click sendLifeButton", "wait 1");
		Assert.Equal(new[] { "10000000005" }, Sent("send_life"));
		Assert.Null(host.Find("LoadingPopUp(Clone)"));
	}

	[Fact]
	public void MailboxAcceptsEveryRequest() {
		// Twenty levels with 1 star each.
		Player(20, 1);
		Run("click ConnectButton", "wait 1");
		Locator.GetLife().SpendLife();
		Locator.GetLife().SpendLife();
		Map();
		Run("click MailButton");
		string screen = host.Show();
		foreach(string s in new[] { "Ben asks you for a life.", "Ceren sent you a life!", "Ben needs your help to open a gate.", "Ceren helped you open the gate!" }) Assert.Contains(s, screen);
		Run("click selectAllButton", "click approveButton", "wait 1");
		Assert.False(Shown("MailBoxPopUp"));
		Assert.False(Shown("LoadingPopUp"));
		Assert.Equal(4, Locator.GetLife().GetCurrentLives());
		Assert.Equal(CEREN, Locator.GetGating().GetCurrentHelperFriends().Single().GetId());
		// Every request sent to the player is deleted once handled.
		Assert.DoesNotContain(Graph["requests"], r => (string)r["to"] == ME);
		Assert.Equal(new[] { BEN }, Sent("send_life"));
		Assert.Equal(new[] { BEN }, Sent("send_gate_help"));
	}

	[Fact]
	public void AskFriendsForGateHelpAndLives() {
		Player(20, 1);
		Run("click ConnectButton", "wait 1");
		Locator.GetLife().SpendLife();
		Map();
		Tap(host.Find("Gate/Knob").transform.position);
		Run("click askFriendButton", "wait 1");
		// The gate-help ask goes to all four friends.
		Assert.Equal(new[] { BEN, CEREN, "10000000004", "10000000005" }, Sent("ask_for_gate_help"));
		Run("click lifeButton", "wait 1", "click askFriendsButton", "wait 1");
		Assert.Equal(4, Sent("ask_for_life").Count);
		Assert.NotNull(host.Find("LifeRequestSentSuccess(Clone)"));
	}

	[Fact]
	public void ShareAWinToTheFeed() {
		Player(3);
		Run("click ConnectButton", "wait 1");
		Map();
		Tap(Knob.GetKnob(4).transform.position);
		Run("click playButton", "wait 3");
		// The level's goal met: the board ends it as won (playing it is another job).
		((Board)Object.FindObjectsOfType(typeof(Board)).Single()).GameOver(true, Board.GameOverReason.None);
		host.Wait(20);
		Run("click shareButton", "wait 1");
		var post = Graph["posts"].Single();
		Assert.Matches("I scored \\d+ points and earned \\d stars on level 4!", (string)post["description"]);
	}

	[Fact]
	public void ProgressAndCoinsComeBackOnANewDevice() {
		Player(3);
		Run("click ConnectButton", "wait 1");
		Assert.Equal(4, (int)ParseMe["currentLevel"]);
		Assert.Equal(1002, (int)ParseMe["levelScore_2"]);
		// The initial transaction and the connect reward.
		Assert.Equal(2, ParseMe["transactions"].Count());
		RestartOnANewDevice();
		// A better local score for level 1 set on the new device, before connecting.
		Locator.GetLevelProgress().SetProgress(1, 3, 5000);
		Run("click ConnectButton", "wait 1");
		Assert.Equal(4, Locator.GetLevelProgress().GetCurrentLevel());
		Assert.Equal(1003, Locator.GetLevelProgress().GetScore(3));
		Assert.Equal(5000, (int)ParseMe["levelScore_1"]);
		// The server's level, scores and coins come back, and the higher local score is uploaded.
		Assert.Equal(190, Locator.GetFinance().GetBalance());
	}

	// A received life is taken only below the cap; at the cap the gift stays pending. An ask is answered and deleted.
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void ReceivedRequestsAreHandledByKind(int livesSpent) {
		Boot();
		Run("click ConnectButton", "wait 1");
		for(int i = 0; i < livesSpent; i++) Locator.GetLife().SpendLife();
		FacebookManager facebook = Locator.GetFacebookManager();
		var lifeRequests = facebook.GetAllReceivedRequests().Where(r => r.requestType == FacebookRequestType.SEND_LIFE || r.requestType == FacebookRequestType.ASK_FOR_LIFE).ToList();
		FacebookEvent answer = FacebookEvent.LOGOUT;
		facebook.ConsumeReceivedRequests(lifeRequests, e => answer = e);
		host.Wait(1);
		Assert.Equal(FacebookEvent.REQUEST_SENT_SUCCESSFUL, answer);
		Assert.Equal(5, Locator.GetLife().GetCurrentLives());
		var left = facebook.GetAllReceivedRequests().Select(r => r.requestType).ToList();
		// A received life is consumed only when a life has been spent; at the cap it stays
		// pending.
		Assert.Equal(livesSpent == 0, left.Contains(FacebookRequestType.SEND_LIFE));
		Assert.DoesNotContain(FacebookRequestType.ASK_FOR_LIFE, left);
		// The ask for a life is answered by sending one back to the friend who asked.
		Assert.Equal(new[] { BEN }, Sent("send_life"));
	}

	// After another account's login, the device's progress is overwritten by the server's.
	[Fact]
	public void ProgressIsOverwrittenOnLoginAfterAnotherAccount() {
		Player(3);
		Run("click ConnectButton", "wait 1");
		RestartOnANewDevice();
		Locator.GetLevelProgress().SetProgress(1, 3, 5000);
		// Marks the last login as a different account, so the server's score of 1001 replaces the
		// local 5000.
		Locator.GetDB().SetString("fb_last_login_id", "another-account", true);
		Run("click ConnectButton", "wait 1");
		Assert.Equal(1001, Locator.GetLevelProgress().GetScore(1));
		Assert.Equal(1001, (int)ParseMe["levelScore_1"]);
	}
}
