using Xunit;

/// Start the game: boot and the main menu.
public class StartTests : GameTest {

	[Fact]
	public void BootShowsTheMainMenu() {
		Boot();
		string screen = host.Show();
		Assert.Contains("PlayButton [button]", screen);
		Assert.Contains("\"Play\"", screen);
	}
}
