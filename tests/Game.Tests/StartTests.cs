using System.Linq;
using UnityEngine;
using Xunit;

/// Start the game: boot, the main menu, the map, a knob's level info popup and a level's board.
public class StartTests : GameTest {

	/// A returning player: the first tutorial is behind them, so Play opens the map.
	GameHost BootReturning() {
		Boot();
		Locator.GetDB().SetString(TutorialEngine.TUTORIAL_STEP_KEY, Step.TUT1_COMPLETE.ToString(), true);
		host.Exit();
		return Boot();
	}

	[Fact]
	public void BootShowsTheMainMenu() {
		Boot();
		string screen = host.Show();
		Assert.Contains("PlayButton [button]", screen);
		Assert.Contains("\"Play\"", screen);
	}

	[Fact]
	public void PlayOpensTheMapWithKnobsAndHeader() {
		BootReturning();
		host.Execute("click PlayButton");
		host.Wait(3);
		Assert.NotNull(Object.FindObjectsOfType(typeof(SocialMap.Map)).FirstOrDefault());
		Assert.True(Object.FindObjectsOfType(typeof(Knob)).Length >= 20);
		string screen = host.Show();
		Assert.Contains("\"5\"", screen);
		Assert.Contains("balance", screen);
	}

	[Fact]
	public void KnobOpensLevelInfoAndPlayLoadsTheBoard() {
		BootReturning();
		host.Execute("click PlayButton");
		host.Wait(3);
		Vector3 p = Knob.GetKnob(1).transform.position;
		host.Press(p.x, p.y);
		host.Release(p.x, p.y);
		host.Wait(2);
		Assert.NotNull(Object.FindObjectsOfType(typeof(LevelInfoPopUp)).FirstOrDefault());
		host.Execute("click playButton");
		host.Wait(4);
		Assert.NotNull(Object.FindObjectsOfType(typeof(Board)).FirstOrDefault());
		Assert.Equal(3, Object.FindObjectsOfType(typeof(Piece)).Length);
		Assert.Contains("numberTextField \"10\"", host.Show());
	}
}
